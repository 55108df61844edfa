/*
 * Parses XML configuration tables from a file path, stream, byte array or string into nested
 * dictionaries, and caches each result in a static dictionary keyed by root name. Every loader
 * follows the same path: check the cache, parse with the resolver disabled, select the Config
 * element, then its rootName child, then that child's rootName children. GetXmlElementDictionary
 * turns each of those elements into one row, and GetXmlAttributesDictioary builds the row from the
 * element's attributes. All overloads share the cache, so whichever loads a root name first fixes
 * its table, and GetData only reads it.
 */
using System.Collections.Generic;


using System.IO;

using System.Xml;

using LitJson;



namespace MellaZo

{
    /// <summary>

    /// xml加载类

    /// </summary>

    public static class XmlLoad

    {

        private const string Xml_ABPacket_Name = "";



        private const string XmlNodeName = "Config";



        /// <summary>
        /// Values are stored as object and cast back on read. Keys are root names only, so two
        /// files using the same root name share a single entry.
        /// </summary>
        private static Dictionary<string, object> XmlDic;



        /// <summary>

        /// 获取xml里数据

        /// </summary>

        /// <param name="path">xml文件路径</param>

        /// <param name="rootName">根目录名</param>

        /// <returns></returns>

        public static Dictionary<string, Dictionary<string, string>> Load(string path, string rootName)

        {

            if (XmlDic == null)

            {

                XmlDic = new Dictionary<string, object>();

            }

            // On a cache hit the file is never opened, even if path points at different content.
            if (XmlDic.ContainsKey(rootName) == true)

            {

                return XmlDic[rootName] as Dictionary<string, Dictionary<string, string>>;

            }

            XmlDocument xdoc = new XmlDocument();

            // With a null resolver, external DTDs and entities are not fetched during parsing.
            xdoc.XmlResolver = null;

            xdoc.Load(path);



            // This matches only when the document element is named Config; otherwise node is null
            // and the next line throws. For example, with rootName "Item" the expected layout is
            // <Config><Item><Item id="1"/></Item></Config>.
            XmlNode node = xdoc.SelectSingleNode(XmlNodeName);

            //得到指定的元素表达式词典XML

            XmlNodeList dictXmlNode = node.SelectSingleNode(rootName).SelectNodes(rootName);

            Dictionary<string, Dictionary<string, string>> dictObject = GetXmlElementDictionary(dictXmlNode);

            // The table is cached only after a successful parse, so a load that throws caches
            // nothing and a later call parses again.
            XmlDic.Add(rootName, dictObject);

            return dictObject;

        }



        public static Dictionary<string, Dictionary<string, string>> GetData(string rootName)

        {

            if (XmlDic == null)

            {

                XmlDic = new Dictionary<string, object>();

            }

            if (XmlDic.ContainsKey(rootName) == true)

            {

                return XmlDic[rootName] as Dictionary<string, Dictionary<string, string>>;

            }

            // A root name that was never loaded gives null rather than an exception.
            return null;

        }



        /// <summary>

        /// 获取xml里数据

        /// </summary>

        /// <param name="path">Stream流</param>

        /// <param name="rootName">根目录名</param>

        /// <returns></returns>

        public static Dictionary<string, Dictionary<string, string>> Load(Stream path, string rootName)

        {

            // A null stream returns null and leaves the cache unchanged.
            if (path == null)

            {

                return null;

            }

            if (XmlDic == null)

            {

                XmlDic = new Dictionary<string, object>();

            }

            if (XmlDic.ContainsKey(rootName) == true)

            {

                return XmlDic[rootName] as Dictionary<string, Dictionary<string, string>>;

            }

            XmlDocument xdoc = new XmlDocument();

            xdoc.XmlResolver = null;

            xdoc.Load(path);

            // The caller's stream is closed here after a successful parse, so it cannot be reused
            // afterwards.
            path.Close();



            XmlNode node = xdoc.SelectSingleNode(XmlNodeName);

            //得到指定的元素表达式词典XML

            XmlNodeList dictXmlNode = node.SelectSingleNode(rootName).SelectNodes(rootName);

            Dictionary<string, Dictionary<string, string>> dictObject = GetXmlElementDictionary(dictXmlNode);

            XmlDic.Add(rootName, dictObject);

            return dictObject;

        }

        /// <summary>

        /// 获取xml里数据

        /// </summary>

        /// <param name="path">字节数组</param>

        /// <param name="rootName">根目录名</param>

        /// <returns></returns>

        public static Dictionary<string, Dictionary<string, string>> Load(byte[] path, string rootName)

        {

            if (path == null)

            {

                return null;

            }

            if (XmlDic == null)

            {

                XmlDic = new Dictionary<string, object>();

            }

            if (XmlDic.ContainsKey(rootName) == true)

            {

                return XmlDic[rootName] as Dictionary<string, Dictionary<string, string>>;

            }

            XmlDocument xdoc = new XmlDocument();

            xdoc.XmlResolver = null;

            // The byte array is read through a MemoryStream wrapped around it.
            xdoc.Load(new MemoryStream(path));



            XmlNode node = xdoc.SelectSingleNode(XmlNodeName);

            //得到指定的元素表达式词典XML

            XmlNodeList dictXmlNode = node.SelectSingleNode(rootName).SelectNodes(rootName);

            Dictionary<string, Dictionary<string, string>> dictObject = GetXmlElementDictionary(dictXmlNode);

            XmlDic.Add(rootName, dictObject);

            return dictObject;

        }

        /// <summary>

        /// 获取Element节点词典

        /// </summary>

        /// <param name="xmlNode">元素词典XML</param>

        /// <returns>元素词典</returns>

        public static Dictionary<string, Dictionary<string, string>> GetXmlElementDictionary(System.Xml.XmlNodeList xmlNode)

        {

            Dictionary<string, Dictionary<string, string>> dictObject = new Dictionary<string, Dictionary<string, string>>();

            for (int i = 0; i < xmlNode.Count; i++)

            {

                // SelectNodes with a name selects only elements, so this cast yields an element.
                XmlElement xe = xmlNode[i] as XmlElement;

                XmlAttributeCollection dictAtbs = xe.Attributes;

                Dictionary<string, string> dictDict = GetXmlAttributesDictioary(dictAtbs);

                // The lowercase id attribute takes precedence over ID, and rows with neither are
                // keyed by their position. For example, <Item id="5"/> followed by <Item
                // name="a"/> gives the keys "5" and "1". A repeated key, such as an id of "1"
                // alongside an id-less element at index 1, makes Add throw, which aborts the whole
                // load.
                if (dictDict.ContainsKey("id"))

                {

                    dictObject.Add(dictDict["id"], dictDict);

                }

                else if (dictDict.ContainsKey("ID"))

                {

                    dictObject.Add(dictDict["ID"], dictDict);

                }

                else

                {

                    dictObject.Add(i.ToString(), dictDict);

                }

            }

            return dictObject;

        }

        /// <summary>

        /// 获取元素属性词典

        /// </summary>

        /// <param name="atbs">元素属性词典XML</param>

        /// <returns>元素属性词典</returns>

        public static Dictionary<string, string> GetXmlAttributesDictioary(XmlAttributeCollection atbs)

        {

            Dictionary<string, string> dictElems = new Dictionary<string, string>();

            for (int i = 0; i < atbs.Count; i++)

            {

                // XML allows no duplicate attribute names on one element, so these keys are
                // distinct.
                dictElems.Add(atbs[i].Name, atbs[i].Value);

            }

            return dictElems;

        }

        /// <summary>

        /// 获取xml里数据

        /// </summary>

        /// <param name="str">str</param>

        /// <param name="rootName">根目录名</param>

        /// <returns></returns>

        public static Dictionary<string, Dictionary<string, string>> LoadByString(string str, string rootName)

        {

            if (XmlDic == null)

            {

                XmlDic = new Dictionary<string, object>();

            }

            if (XmlDic.ContainsKey(rootName) == true)

            {

                return XmlDic[rootName] as Dictionary<string, Dictionary<string, string>>;

            }

            XmlDocument xdoc = new XmlDocument();

            xdoc.XmlResolver = null;

            // The cache is checked before this null test, so a null string still returns a table
            // that is already cached, and returns null otherwise.
            if (str != null)

            {

                // LoadXml parses the text itself, unlike the other overloads, which read from a
                // path or stream.
                xdoc.LoadXml(str);

            }

            else

            {

                return null;

            }



            XmlNode node = xdoc.SelectSingleNode(XmlNodeName);

            //得到指定的元素表达式词典XML

            XmlNodeList dictXmlNode = node.SelectSingleNode(rootName).SelectNodes(rootName);

            Dictionary<string, Dictionary<string, string>> dictObject = GetXmlElementDictionary(dictXmlNode);

            XmlDic.Add(rootName, dictObject);

            return dictObject;

        }

    }

}
