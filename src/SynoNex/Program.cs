/*
 * Starts the program: builds a BuilderGame and runs it until it returns.
 */
namespace SynoNex
{
    static class Program
    {
        static void Main(string[] args)
        {
            new BuilderGame().Run();
        }
    }
}
