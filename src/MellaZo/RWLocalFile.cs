/*
 * Reads, writes and deletes the save files. Writers create the folder. SaveString writes name.sav
 * and keeps the save it replaces as name.bank, the copy a damaged save is restored from.
 */
using System.IO;
using System.Text;

namespace MellaZo
{
    public static class RWLocalFile
    {
        private static readonly Encoding encoding = new UTF8Encoding(false);

        public static bool IsHaveFile(string path)
        {
            return File.Exists(path);
        }

        public static Stream ReadFile(string path)
        {
            return new FileStream(path, FileMode.Open, FileAccess.Read);
        }

        public static string ReadFileToString(string path)
        {
            return File.ReadAllText(path, encoding);
        }

        public static void WriteFile(string dir, string fileName, string content)
        {
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, fileName), content, encoding);
        }

        /// <summary>
        /// Writes dir/name.sav; the previous dir/name.sav becomes dir/name.bank.
        /// </summary>
        public static void SaveString(string content, string dir, string name)
        {
            Directory.CreateDirectory(dir);
            string save = Path.Combine(dir, name + ".sav");
            string bank = Path.Combine(dir, name + ".bank");
            string temp = Path.Combine(dir, name + ".tmp");
            File.WriteAllText(temp, content, encoding);
            if (File.Exists(save))
            {
                File.Replace(temp, save, bank);
            }
            else
            {
                File.Move(temp, save);
            }
        }

        /// <summary>
        /// Does nothing when there is no such file.
        /// </summary>
        public static void DelectFile(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
    }
}
