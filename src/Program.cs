using System;

namespace AldaTec.resistanceBlocks
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (resistanceBlocks game = new resistanceBlocks())
            {
                try
                {
                    game.Run();
                }
                catch (Exception e)
                {
                    System.Console.WriteLine(e.InnerException + e.Message + e.StackTrace);
                }
            }
        }
    }
#endif
}
