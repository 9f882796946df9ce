// Stand-in for the Windows Shell32 COM library (Shell Controls and Automation), which does not
// exist on Linux. Only the members evsatix calls are here. It does the real work on this system:
// a symbolic link is a link, its target is the link object's Path (a full path), Arguments is
// empty; any other file is no link.
using System.IO;

namespace Shell32
{
    public class ShellClass
    {
        public Folder NameSpace(object vDir)
        {
            var dir = vDir as string;
            return Directory.Exists(dir) ? new Folder(dir) : null;
        }
    }

    public class Folder
    {
        private readonly string m_dir;

        internal Folder(string dir)
        {
            m_dir = dir;
        }

        public FolderItem ParseName(string bName)
        {
            var path = Path.Combine(m_dir, bName);
            var info = new FileInfo(path);
            if (info.Exists || info.LinkTarget != null || Directory.Exists(path))
            {
                return new FolderItem(info);
            }
            return null;
        }
    }

    public class FolderItem
    {
        private readonly FileSystemInfo m_info;

        internal FolderItem(FileSystemInfo info)
        {
            m_info = info;
        }

        public bool IsLink => m_info.LinkTarget != null;

        public object GetLink => IsLink ? new ShellLinkObject(m_info) : null;
    }

    public class ShellLinkObject
    {
        internal ShellLinkObject(FileSystemInfo link)
        {
            Path = System.IO.Path.GetFullPath(link.LinkTarget, System.IO.Path.GetDirectoryName(link.FullName));
        }

        public string Path { get; }

        public string Arguments => string.Empty;
    }
}
