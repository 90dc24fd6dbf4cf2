/*
 * Declares an empty view model whose only member is a parameterless constructor.
 */
using elvenex.Models;
using elvenex.Services;
using Telerik.XamarinForms.Common;
using Xamarin.Forms;

namespace elvenex.ViewModels
{
	public class AssignmentFormViewModel 
	{

		public AssignmentFormViewModel()
		{
		}		
	
	}
}
