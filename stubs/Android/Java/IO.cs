// Stand-in for Java.IO.File of Mono.Android (not served here): a path on the host's file system.
namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            Path = path;
        }

        /// <summary>The path as given.</summary>
        public string Path { get; }

        /// <summary>The path made absolute against the current directory.</summary>
        public string AbsolutePath
        {
            get { return System.IO.Path.GetFullPath(Path); }
        }

        public override string ToString()
        {
            return Path;
        }
    }
}
