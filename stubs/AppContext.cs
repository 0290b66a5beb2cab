// Stand-in for the product's licence check, which is not part of these files and whose keys are
// not known. It always refuses: no copy is registered and no key is accepted.
namespace XSpider
{
    public static class AppContext
    {
        public static readonly Registration Registration = new Registration();
    }

    public class Registration
    {
        public bool IsRegistered
        {
            get { return false; }
        }

        public bool Register(string key)
        {
            return false;
        }
    }
}
