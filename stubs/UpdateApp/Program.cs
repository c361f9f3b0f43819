// Stand-in for UpdateApp.exe, the separate updater that MainWindow starts at every launch. The real
// one asks the maker's update server for a newer version, which can't be had here. This one takes
// MainWindow's four arguments (name, id, version, auto-update flag), checks nothing and ends.
namespace UpdateApp
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
