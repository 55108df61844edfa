/*
 * Holds one attribute config row, an integer id and a name, as a serializable class; its
 * ConfigData namespace is what lets ConfigBinder accept it during deserialization.
 */
namespace ConfigData
{
    using System;
    [Serializable]
    public class DataAttrConfig
    {
        private int _id;
        private string _name;

        public int id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        public string name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }
    }
}
