/*
 * A routing effect that resolves to the platform effect registered under the given id.
 */
using Xamarin.Forms;

namespace elvenex.Helpers
{
	public class EntryEffect : RoutingEffect
	{
		public EntryEffect() : base("calmetix.EntryEffect")
		{
			
		}
					
	}
}
