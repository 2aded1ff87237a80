/*
 * Deletes a file by name through File.Delete, with no checks of its own.
 */
namespace EDIDBasicApp
{
    using System.IO;

    class DeleteFileAction
    {
        public void Delete(string fileName)
        {
            File.Delete(fileName);
        }
    }
}
