/*
 * Wraps one parsed XML table as rows keyed by string, each row mapping attribute names to values.
 * The table comes either from a caller's dictionary or from XmlLoad's cache by root name. GetData
 * only reads that cache, so the matching XmlLoad load call must run first; otherwise data is null
 * and Count or the indexer throws.
 */
using System.Collections.Generic;

using System.Linq;




namespace MellaZo

{
    /// <summary>

    /// xml数据类

    /// </summary>

    public class XmlData

    {

        public Dictionary<string, Dictionary<string, string>> data;

        private List<Dictionary<string, string>> datalist;

        public XmlData(Dictionary<string, Dictionary<string, string>> temp)
        {

            this.data = temp;

        }



        public XmlData(string xmlName)
        {

            // Null unless this root name was already loaded through XmlLoad.
            this.data = XmlLoad.GetData(xmlName);

        }



        public int Count

        {

            get { return data.Count; }

        }



        private void toList()
        {

            datalist = new List<Dictionary<string, string>>();

            datalist = data.Values.ToList();

        }



        public List<Dictionary<string, string>> dataList

        {

            // Built once from data.Values; later edits to data show up only after dataList is set
            // to null.
            get { if (datalist == null) { toList(); } return datalist; }

            set { datalist = value; }

        }



        public Dictionary<string, string> this[string str]
        {

            get

            {

                // A missing key throws KeyNotFoundException.
                return data[str];

            }

            private set

            {

                data[str] = value;

            }

        }



        ~XmlData()
        {

            if (datalist != null)

            {

                datalist.Clear();

            }

        }

    }

}
