/*
 * Entry point runs the injection once; command-line arguments are ignored.
 */
namespace ONIStandaloneInjection
{
    class Program
    {
        static void Main(string[] args)
        {
            var injection = new InjectionAssemblyCSharp();
            injection.Injection();
        }
    }
}
