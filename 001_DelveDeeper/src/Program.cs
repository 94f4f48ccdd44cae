namespace DelveDeeper {
#if WINDOWS || XBOX
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args) {
            using (DelveDeeper game = new DelveDeeper()) {
                game.Run();
            }
        }
    }
#endif
}
