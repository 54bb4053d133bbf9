// Stand-in for the developers' native test library DllCallWrapper (callDllTest calls its
// DllTestFunc): a plain counter, one more on each call.
namespace StandIns
{
    public static class DllCallWrapper
    {
        private static int count;

        public static int DllTestFunc()
        {
            return ++count;
        }
    }
}
