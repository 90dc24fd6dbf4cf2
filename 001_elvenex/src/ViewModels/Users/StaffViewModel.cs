/*
 * Carries no data; its only member is an empty parameterless constructor.
 */
namespace elvenex.ViewModels.Users
{
    public class StaffViewModel
    {
        public StaffViewModel()
        {
        }
    }
}
