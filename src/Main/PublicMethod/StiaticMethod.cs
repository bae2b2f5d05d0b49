/*
 * Copies a directory tree to another location, recursing into subdirectories. CopyFolder places
 * the source folder, under its last path segment, inside the target and overwrites existing files.
 * The private CopyFolderTo copies the contents straight into the target and leaves existing files
 * in place.
 */
using System.IO;

namespace EvlaZo.Main.PublicMethod
{
    class StiaticMethod
    {
        /// <summary>
        /// The source and target subpaths are passed down together, so the tree shape below
        /// directorySource is mirrored below directoryTarget.
        /// </summary>
        private static void CopyFolderTo(string directorySource, string directoryTarget)
        {
            //递归循环目录文件
            if (!Directory.Exists(@directoryTarget))
            {
                //目标目录不存在则创建
                Directory.CreateDirectory(directoryTarget);
            }
            DirectoryInfo directory = new DirectoryInfo(@directorySource);
            //将文件复制到目标目录
            FileInfo[] fileInfos = directory.GetFiles();
            foreach (FileInfo fileInfo in fileInfos)
            {
                string filePath = directoryTarget + @"\" + fileInfo.Name; ;
                if (!File.Exists(filePath)) //不存在则复制
                {
                    fileInfo.CopyTo(Path.Combine(@directoryTarget, fileInfo.Name));
                }
            }

            //递归复制子目录
            DirectoryInfo[] subdirectorys = directory.GetDirectories();
            foreach (DirectoryInfo subdirectory in subdirectorys)
            {
                CopyFolderTo(Path.Combine(@directorySource, subdirectory.Name), Path.Combine(@directoryTarget, subdirectory.Name));
            }
        }

        public static void CopyFolder(string strFromPath, string strToPath)
        {
            //源目录不存在则创建
            if (!Directory.Exists(strFromPath))
            {
                // A missing source is created, so the call produces an empty folder in the target
                // rather than throwing.
                Directory.CreateDirectory(strFromPath);
            }
            // Folder name is the text after the last backslash, so C:\a\logs gives logs. With a
            // trailing backslash the name is empty, and files land directly in strToPath.
            string strFolderName = strFromPath.Substring(strFromPath.LastIndexOf("\\") + 1, strFromPath.Length - strFromPath.LastIndexOf("\\") - 1);
            if (!Directory.Exists(strToPath + "\\" + strFolderName))
            {
                Directory.CreateDirectory(strToPath + "\\" + strFolderName);
            }

            //得到当前目录中所有的文件，并复制到目标目录
            string[] fileList = Directory.GetFiles(strFromPath);
            for (int i = 0; i < fileList.Length; i++)
            {
                string strTempFileName = fileList[i].Substring(fileList[i].LastIndexOf("\\") + 1, fileList[i].Length - fileList[i].LastIndexOf("\\") - 1);
                //已存在则覆盖
                File.Copy(fileList[i], strToPath + "\\" + strFolderName + "\\" + strTempFileName, true);
            }

            //得到所有子目录，并逐个子目录进行复制
            DirectoryInfo dyInfo = new DirectoryInfo(strFromPath);
            DirectoryInfo[] dyList = dyInfo.GetDirectories();
            for (int j = 0; j < dyList.Length; j++)
            {
                // Each child is copied with strToPath\strFolderName as its target, which nests it.
                // With strToPath D:\bak, C:\a\logs\x ends up in D:\bak\logs\x.
                string strNewSourcepath = strFromPath + "\\" + dyList[j].ToString();
                // 递归子目录
                CopyFolder(strNewSourcepath, strToPath + "\\" + strFolderName);
            }

        }
    }
}
