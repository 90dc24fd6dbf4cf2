/*
 * Declares an empty public class in the MainProject namespace.
 */
namespace MainProject
{
    public class Class1
    {
    }
}
