/*
 * Packs a folder into a zip and unpacks a zip into a folder using SharpZipLib. Packing hands the
 * whole tree to FastZip. Unpacking walks the ZipInputStream entry by entry, creating folders and
 * copying each file's bytes. Exceptions from both methods propagate to the caller.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace EvlaZo.Common
{
   public class SharpZip {
        public SharpZip() { } /// <summary> /// 压缩一个文件夹内的所有文件夹和文件 /// </summary>

        public static void PackFiles( string filename, string directory)
        {
            try
            {
                // The true argument to CreateZip makes it recurse into subfolders.
                FastZip fz=new FastZip ();

                //是否创建空的文件夹 这个设置很重要，否则会报异常
                fz.CreateEmptyDirectories=true ; fz.CreateZip(filename, directory, true, "");
                fz = null;
            }
            catch (Exception)
            {
                throw;
            }
        } /// <summary> /// 解压一个压缩文件到指定目录 /// </summary>

        public static bool UnpackFiles(string file, string dir)
        {
            try
            {
                // Target paths are built as dir + entry name with no separator added, so dir must
                // end in one. Example: 'C:\out\' with entry 'a/b.txt' gives 'C:\out\a/b.txt'.
                if (!Directory.Exists(dir)) Directory.CreateDirectory(dir); //解压文件到指定的目录   

                ZipInputStream s = new ZipInputStream(File.OpenRead(file));         
                ZipEntry theEntry;
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    string directoryName = Path.GetDirectoryName(theEntry.Name);
                    string fileName = Path.GetFileName(theEntry.Name);       

                    string fullTarget = Path.GetFullPath(dir + theEntry.Name);
                    // Entries whose full path falls outside the full path of dir are skipped, such
                    // as a name containing '..'.
                    if (!fullTarget.StartsWith(Path.GetFullPath(dir), StringComparison.OrdinalIgnoreCase)) continue;

                    if (directoryName != String.Empty) Directory.CreateDirectory(dir + directoryName); 
                    // Directory entries have an empty file name, so only their folder is created.
                    if (fileName != String.Empty)
                    {                            
                        FileStream streamWriter = File.Create(dir + theEntry.Name);             

                        int size = 2048;             
                        byte[] data = new byte[2048];                
                        // Copies in 2048-byte chunks until Read returns 0 at the end of the
                        // current entry.
                        while (true)
                        {                                  
                            size = s.Read(data, 0, data.Length);
                            if (size > 0) {                    
                                streamWriter.Write(data, 0, size);                }
                            else    
                                break;
                        }  
                        streamWriter.Close();    
                    }
                }    
                s.Close();
                // Returns true once every entry is processed. Failures are rethrown and never
                // reported as false.
                return true;
            }
            catch(Exception)
            {                
                throw;
            }
        }
    }
}
