using System.IO;
using System.Xml;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;

namespace LOTR_The_battles
{
    /// <summary>
    /// XmlSerializer maps these public fields to XML elements. A field missing from the file keeps
    /// its default here.
    /// </summary>
    public class Mission
    {
        
        public void Save(string filename)
        {
        
            // File.Create replaces an existing file.
            Stream fs = File.Create(filename);
            XmlSerializer serializer = new XmlSerializer(typeof(Mission));
            serializer.Serialize(fs, this);
            fs.Close();
        }

        /// <summary>
        /// DTDs are prohibited and no resolver is set, so external entities are not fetched.
        /// </summary>
        public static Mission Load(string filename)
        {
            using (Stream fs = File.OpenRead(filename))
            using (XmlReader reader = XmlReader.Create(fs, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Mission));
                return (Mission)serializer.Deserialize(reader);
            }
        }

        public Vector3 startpos = new Vector3(0, 0, -3000);
        public Vector3 upos = new Vector3(1000, 0, 0);
        public Vector3 urpos = new Vector3(-1000, 0, 0);
        public Vector3 urupos = new Vector3(0, 0, 0);
        public Vector3 rpos = new Vector3(1000, 0, -1000);
        public Vector3 ropos = new Vector3(1000, 0, 1000);
        public Vector3 rohpos = new Vector3(0, 0, -2000);
        public Vector3 tpos = new Vector3(0, 0, 0);
        public Vector3 trpos = new Vector3(0, 0, 0);
        public Vector3 tropos = new Vector3(0, 0, 0);
    }
}
