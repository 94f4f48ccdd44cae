namespace DelveDeeper {
#if WINDOWS || XBOX
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args) {
            // MapLoader keeps its files in the local application data folder, which a new user
            // on Linux may not have yet; it is made here once.
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData, System.Environment.SpecialFolderOption.Create);
            using (DelveDeeper game = new DelveDeeper()) {
                game.Run();
            }
        }
    }
#endif
}
