/*
 * Wraps HTTP calls to one server whose root address and bearer token come from the shared Static
 * helper, turning JSON responses into objects of the type argument T or into raw text, flags and
 * numbers. Every method builds its own HttpClient. Every method except PostAsyncNoAuth reads
 * Static.token at call time, so a token set before a call takes effect on that call. Each method
 * except the parameterless GetAsync appends the given relative path to Static.BaseUrl. Most
 * methods catch failures, pass them to Static.RegisterError with a label and the path, and return
 * null, false or 0. The parameterless GetAsync, PutAsync, DeleteAsync, and the request step of
 * GetObservableAsync and GetObjAsync let exceptions reach the caller.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using elvenex.Helpers;
using elvenex.ViewModels;
namespace Plugin.RestClient
{
	/// <summary>
	/// Generic over the payload type T, which only shapes how request bodies are serialized and how
	/// list responses are read back; GetNotificationsasync, GetObjAsync, PostAsyncAttandenceDelete
	/// and DeleteAsync do not use it.
	/// </summary>
	public   class RestClient<T>
	{

		/// <summary>
		/// Requests Static.BaseUrl itself with no relative path and reads the body as a JSON array
		/// of T. There is no try block, so network, non-success status and parse errors all
		/// propagate to the caller.
		/// </summary>
		public async Task<List<T>> GetAsync()
		{
			string token = Static.token;
            HttpClient client = new HttpClient();
         
            // The header is set on this call's own client, so nothing carries over between calls
            // or methods.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
			string restUrl = Static.BaseUrl;
			string response = await client.GetStringAsync(restUrl);
			return JsonConvert.DeserializeObject<List<T>>(response);

		}
		/// <summary>
		/// Synchronous variant: the request starts first, and reading response.Result inside the
		/// try blocks the calling thread until the body arrives. Because the wait happens inside
		/// the try, a failed request is logged and returns null, just like malformed JSON.
		/// </summary>
		public ObservableCollection<T> GetObservable(string relativeUrl)
		{
			string token = Static.token;
            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

            string restUrl = Static.BaseUrl + relativeUrl;

            Task<string> response = client.GetStringAsync(restUrl);
                                                        
			try
			{
				return JsonConvert.DeserializeObject<ObservableCollection<T>>(response.Result);
			}
			catch(Exception ex)
			{
				Static.RegisterError(ex, "RestClient.cs", "GetObservable", relativeUrl);
				return null;
			}
		}

		/// <summary>
		/// Unlike the parameterless overload, the whole request sits in the try, so any failure is
		/// logged with relativeUrl and becomes a null list that callers must check.
		/// </summary>
		public async Task<List<T>> GetAsync(string relativeUrl)
		{
			try
			{
				string token = Static.token;
                HttpClient client = new HttpClient();

                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                
                string restUrl = Static.BaseUrl + relativeUrl;
                
                string response = await client.GetStringAsync(restUrl);
                
                return JsonConvert.DeserializeObject<List<T>>(response);
			}
			catch (Exception ex)
			{				
				elvenex.Helpers.Static.RegisterError(ex, "RestClient.cs", "GetAsync", relativeUrl);	
				return null;
			}
		}
		/// <summary>
		/// Reads a JSON object into a string-keyed dictionary regardless of T. Nested objects and
		/// arrays stay as Newtonsoft JObject or JArray values. Errors are logged with an empty
		/// detail instead of the path.
		/// </summary>
		public async Task<Dictionary<string,object>> GetNotificationsasync(string relativeUrl)
		{
			try
			{
				string token = elvenex.Helpers.Static.token;
                HttpClient client = new HttpClient();

                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                string restUrl = elvenex.Helpers.Static.BaseUrl + relativeUrl;
                
                string response = await client.GetStringAsync(restUrl);
                
                return JsonConvert.DeserializeObject<Dictionary<string, object>>(response);
			}
			catch (Exception ex)
			{
				Static.RegisterError(ex, "RestClient.cs", "GetNotificationsasync", "");	
				return null;
			}
		}


		public async Task<ObservableCollection<T>> GetObservableAsync(string relativeUrl)
		{
			string token = Static.token;
            HttpClient client = new HttpClient();

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            string restUrl = Static.BaseUrl + relativeUrl;
            
            // The await sits before the try, so an unreachable server or a non-success status
            // throws to the caller. Only a body that fails to parse into ObservableCollection<T>
            // is logged and returns null.
            string response = await client.GetStringAsync(restUrl);
			
            try
			{
				return JsonConvert.DeserializeObject<ObservableCollection<T>>(response);
			}
			catch (Exception ex)
			{
				Static.RegisterError(ex, "RestClient.cs", "GetObservableAsync", relativeUrl);
				return null;
			}
		}  

		public async Task<dynamic> GetObjAsync(string relativeUrl)
		{
			string token = Static.token;
            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            
            string restUrl= Static.BaseUrl + relativeUrl;
            
            string response = await client.GetStringAsync(restUrl);
			
            try
			{
				// Deserializing to object lets Newtonsoft pick the shape: a JSON object becomes a
				// JObject and an array a JArray, which callers can read through dynamic member
				// access.
				return JsonConvert.DeserializeObject<object>(response);
			}
			catch (Exception ex)
			{
				Static.RegisterError(ex, "RestClient.cs", "GetObservableAsync", relativeUrl);
				return null;
			}
		}

		/// <summary>
		/// Blocking counterpart of GetAsync(string). .Result waits on the request, and any failure,
		/// including one wrapped in an AggregateException, is logged and yields null.
		/// </summary>
		public List<T> Get(string relativeUrl)
		{
			try
			{
				string token = Static.token;
                HttpClient client = new HttpClient();

                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                
                string restUrl = Static.BaseUrl + relativeUrl;
                
                var response = client.GetStringAsync(restUrl).Result;
                
                return JsonConvert.DeserializeObject<List<T>>(response);
			}
			catch (Exception ex)
			{
				Static.RegisterError(ex, "RestClient.cs", "Get", relativeUrl);
				return null;
			}
		}
		public async Task<bool> PostAsync(T t , string relativepath)
		{
			try
			{
				HttpClient client = new HttpClient();
				// ReferenceLoopHandling.Ignore drops a property that points back to an object
				// already being written, so a T with a parent-child back reference serializes
				// instead of throwing.
				var json = JsonConvert.SerializeObject(t, Formatting.None,
				new JsonSerializerSettings
				{
					ReferenceLoopHandling = ReferenceLoopHandling.Ignore
				});

				string token = Static.token;
				client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

				var content = new StringContent(json, Encoding.UTF8, "application/json");
				// StringContent already sets application/json with a utf-8 charset parameter. This
				// line replaces it with the bare media type, so the header goes out without a
				// charset while the bytes stay UTF-8.
				content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
						
				HttpResponseMessage response = await client.PostAsync(Static.BaseUrl + relativepath,content);
				// Only the status code is reported; the response body is never read.
				return  response.IsSuccessStatusCode;
			}
			catch (Exception ex)
			{
				Static.RegisterError(ex, "RestClient.cs", "PostAsync", relativepath);
				
				return false;
			}
		}

		public async Task<ResultModel> PostAsyncWithHttpMessage(T t , string relativepath)
		{
            ResultModel resultModel = null;
			try
			{
				HttpClient client = new HttpClient();
				var json = JsonConvert.SerializeObject(t, Formatting.None,
				new JsonSerializerSettings
				{
					ReferenceLoopHandling = ReferenceLoopHandling.Ignore
				});

				string token = Static.token;
				client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

				var content = new StringContent(json, Encoding.UTF8, "application/json");
				content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
						
				// The body is read and parsed as a ResultModel whatever the status code, so an
				// error response with a matching JSON shape still yields a populated model.
				// resultModel stays null when anything throws.
				var response = await client.PostAsync(Static.BaseUrl + relativepath,content);
                string result = await response.Content.ReadAsStringAsync();
				resultModel = JsonConvert.DeserializeObject<ResultModel>(result);
			}
			catch (Exception ex)
			{
				Static.RegisterError(ex, "RestClient.cs", "PostAsync", relativepath);
				
				
			}
            return resultModel;
		}

		public async Task<string> PostAsyncPublish(T t , string relativepath)
		{
			try
			{
				HttpClient client = new HttpClient();
				var json = JsonConvert.SerializeObject(t, Formatting.None,
				new JsonSerializerSettings
				{
					ReferenceLoopHandling = ReferenceLoopHandling.Ignore
				});

				string token = Static.token;
				client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

				var content = new StringContent(json, Encoding.UTF8, "application/json");
				content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
						
				HttpResponseMessage response = await client.PostAsync(Static.BaseUrl + relativepath,content);
				// Returns the raw response text even for non-success statuses, leaving
				// interpretation to the caller; null means the request or read threw.
				string result = await response.Content.ReadAsStringAsync();

				return result;

			
			}
			catch (Exception ex)
			{
				Static.RegisterError(ex, "RestClient.cs", "PostAsync", relativepath);
				
				return null;
			}
		}

		public async Task<int> PostAsyncAttandence(T t , string relativepath)
		{
			try
			{
				HttpClient client = new HttpClient();
				var json = JsonConvert.SerializeObject(t, Formatting.None,
				new JsonSerializerSettings
				{
					ReferenceLoopHandling = ReferenceLoopHandling.Ignore
				});

				string token = Static.token;
				client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

				var content = new StringContent(json, Encoding.UTF8, "application/json");
				content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
						
				var response = await client.PostAsync(Static.BaseUrl + relativepath,content);
				if(response.IsSuccessStatusCode)
				{
					// The body must be a bare integer: a response of 42 returns 42, while text
					// such as a JSON object makes int.Parse throw, which is logged and returns 0.
					// A returned 0 therefore cannot be told apart from a server reply of 0.
					return(int.Parse(await response.Content.ReadAsStringAsync()));
				}				
				return 0;
			}
			catch (Exception ex)
			{
				Static.RegisterError(ex, "RestClient.cs", "PostAsync", relativepath);
				
				return 0;
			}
		}


		public async Task<int> PostAsyncAttandenceDelete(int id , string relativepath)
		{
			try
			{
				HttpClient client = new HttpClient();
				// The id alone is the body, so id 5 is sent as the JSON text 5.
				var json = JsonConvert.SerializeObject(id, Formatting.None,
				new JsonSerializerSettings
				{
					ReferenceLoopHandling = ReferenceLoopHandling.Ignore
				});

				string token = Static.token;
				client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

				var content = new StringContent(json, Encoding.UTF8, "application/json");
				content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
						
				var response = await client.PostAsync(Static.BaseUrl + relativepath,content);

				if(response.IsSuccessStatusCode)
				{
					var result = await response.Content.ReadAsStringAsync();
					// Exact, case-sensitive comparison: a body of Success returns the id. A
					// JSON-quoted string, different casing or trailing whitespace returns 0, the
					// same as a failure.
					if(result == "Success")
					return id;
					else
					return 0;
				}				
				return 0;
			}
			catch (Exception ex)
			{
				Static.RegisterError(ex, "RestClient.cs", "PostAsync", relativepath);
				
				return 0;
			}
		}
		/// <summary>
		/// Same flow as PostAsync but sends no Authorization header, so it does not depend on
		/// Static.token being set.
		/// </summary>
		public async Task<bool> PostAsyncNoAuth(T t , string relativepath)
		{
			try
			{
				HttpClient client = new HttpClient();
				var json = JsonConvert.SerializeObject(t, Formatting.None,
				new JsonSerializerSettings
				{
					ReferenceLoopHandling = ReferenceLoopHandling.Ignore
				});


				var content = new StringContent(json, Encoding.UTF8, "application/json");
				content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
						
				HttpResponseMessage response = await client.PostAsync(Static.BaseUrl + relativepath , content);
				return  response.IsSuccessStatusCode;
			}
			catch (Exception ex)
			{
				Static.RegisterError(ex, "RestClient.cs", "PostAsync", relativepath);
				
				return false;
			}
		}
		
		/// <summary>
		/// Has no try block, so serialization and network errors propagate instead of being logged.
		/// </summary>
		public async Task<bool> PutAsync(T t, string relativepath )
		{
			HttpClient client=new HttpClient();
			var json = JsonConvert.SerializeObject(t, Formatting.None,
			new JsonSerializerSettings
			{
				ReferenceLoopHandling = ReferenceLoopHandling.Ignore
			});

	
			string token = Static.token;
			client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

			var content = new StringContent(json, Encoding.UTF8, "application/json");
			content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
					
			HttpResponseMessage response = await client.PutAsync(Static.BaseUrl + relativepath,content);
			return  response.IsSuccessStatusCode;
		}
		
		public async Task<bool> DeleteAsync(int id, string relativepath)
		{	
			string token = Static.token;
            HttpClient client = new HttpClient();
			client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

			// Sends an HTTP GET, not DELETE, with the id as a query parameter: relativepath Remove
			// with id 7 requests BaseUrl followed by Remove?id=7. Only the status code decides the
			// result.
			HttpResponseMessage response = await client.GetAsync(Static.BaseUrl + relativepath + "?id=" + id);
			return  response.IsSuccessStatusCode;
			
		}


	}

	/// <summary>
	/// Plain data holder with an integer key, title, body text and creation time; it has no
	/// behavior of its own.
	/// </summary>
	public class TaskModel
	{
		public int Id { get; set; }
		public string Title { get; set; }
		public string Content { get; set; }
		public DateTime CreatedAt { get; set; }
	}

}
