/*
 * Contract for reading text from a file in a folder or from resources, and for loading a resource
 * as an XDocument.
 */
using System.Xml.Linq;

namespace Fenrolix.Interfaces
{
    public interface IFileHelper
    {
        string ReadTextFromFileInFolder(object path, string fileName);

        string ReadTextFromXmlFileInResource(string fileName);

        string ReadTextFromResource(string fileName);

        XDocument ReadFileFromResource(string fileName);
    }
}
