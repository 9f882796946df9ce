/*
 * Provides stream copying and shell-shortcut detection through the Shell32 COM interface, both
 * used by FileNode while setting up and writing entries.
 */
using System;
using System.IO;

namespace evsatix
{
    internal class Utility
    {
        /// <summary>
        /// 拷贝流
        /// </summary>
        /// <param name="input"></param>
        /// <param name="output"></param>
        public static void CopyStream(Stream input, Stream output)
        {
            // Copies in 32 KiB chunks from the input's current position until Read returns 0,
            // leaving both streams open.
            var bytes = new byte[1024*32];
            int readLen = 0;
            while ((readLen = input.Read(bytes, 0, bytes.Length)) > 0)
            {
                output.Write(bytes, 0, readLen);
            }
        }
        /// <summary>
        /// 文件是否为符号链接
        /// </summary>
        /// <param name="filePathName"></param>
        /// <returns></returns>
        public static bool FileIsLink(string filePathName)
        {
            // With -nl, shortcuts are never treated as links and are packed as ordinary files.
            if (Program.g_noLink)
            {
                return false;
            }
            string dir = Path.GetDirectoryName(filePathName);
            string name = Path.GetFileName(filePathName);

            // The shell looks the name up inside its folder; an item it cannot find counts as not
            // a link.
            var shell = new Shell32.ShellClass();
            var dirNameSpace = shell?.NameSpace(dir);
            var fileFolder = dirNameSpace?.ParseName(name);
            var fileFolderItem = fileFolder;
            if (fileFolderItem != null)
            {//Shell 判断
                return fileFolderItem.IsLink;
            }
            return false;
        }
        /// <summary>
        /// 获取符号链接的目标名称
        /// </summary>
        /// <param name="filePathName"></param>
        /// <returns></returns>
        public static string FileLinkTarget(string filePathName)
        {
            string dir = Path.GetDirectoryName(filePathName);
            string name = Path.GetFileName(filePathName);

            var shell = new Shell32.ShellClass();
            var dirShellNS = shell?.NameSpace(dir);
            var fileShellNS = dirShellNS?.ParseName(name);
            var shellFolderItem = fileShellNS;
            if (shellFolderItem != null)
            {//shell item存在
                if (shellFolderItem.IsLink)
                {//快捷方式
                    Shell32.ShellLinkObject linkObject = (Shell32.ShellLinkObject)shellFolderItem.GetLink;
                    // Arguments are preferred over the target path, and an empty result becomes
                    // null, which FileNode treats as failure.
                    string target = linkObject.Arguments;
                    if(String.IsNullOrEmpty(target))
                    {//使用快捷方式目标
                        target = linkObject?.Path ?? String.Empty;
                    }
                    return String.IsNullOrEmpty(target) ? null : target;
                }
                else
                {//非快捷方式，返回自身
                    // A non-shortcut item returns its own path unchanged.
                    return filePathName;
                }
            }
            return null;
        }
    }
}
