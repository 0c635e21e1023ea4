using UnityEngine;
using System.Collections.Generic;


namespace pure.ui
{
    [System.Serializable]
    public class ProvideDataList
    {
        /// <summary>
        /// Serialized through the private field, so Unity saves the list rather than the property.
        /// </summary>
        [SerializeField]
        private List<ProvideData> _options;
        /// <summary>
        /// Options for the dropdown list.
        /// </summary>
        public List<ProvideData> options { get { return _options; } set { _options = value; } }

        /// <summary>
        /// Starts with an empty list so options is not null for a newly built instance.
        /// </summary>
        public ProvideDataList()
        {
            options = new List<ProvideData>();
        }
    }
    /// <summary>
    /// Class for storing potential options in a dropdown.
    ///
    /// </summary>
    [System.Serializable]
    public class ProvideData
    {
        [SerializeField]
        private string _text;
        /// <summary>
        /// Text for the option.
        ///
        /// The text is what appears in the Text element when the option has been selected.
        ///
        /// The text can also be displayed in the option list.
        /// </summary>
        public string text { get { return _text; } set { _text = value; } }

        [SerializeField]
        private Sprite _image;
        /// <summary>
        /// Image for the option.
        ///
        /// The image is what appears in the Image element when the option has been selected.
        ///
        /// The image can also be displayed in the option list.
        /// </summary>
        public Sprite image { get { return _image; } set { _image = value; } }

        public ProvideData()
        { }

        public ProvideData(string t)
        {
            text = t;
        }
        public ProvideData(Sprite img)
        {
            image = img;
        }
        /// <summary>
        /// Either part may be left unset; the single-argument constructors leave the other as its
        /// default.
        /// </summary>
        public ProvideData(string t, Sprite img)
        {
            text = t;
            image = img;
        }
    }
}
