/*
 * Plain holder for five byte settings of one configuration entry, with no logic or change
 * notification. Each setting starts at 0xff until a caller assigns it.
 */
using MvvmCross.ViewModels;

namespace Commander.Core.Schema.Helper.Lists
{
    /// <summary>
    /// Every field defaults to 0xff rather than 0, so a value that was never set can be told apart
    /// from an explicit 0.
    /// </summary>
    public class ConfigurationItem
    {
        #region members
        private byte _editormode = 0xff;
        private byte _referenceassignement = 0xff;
        private byte _defaultvalue = 0xff;
        private byte _start = 0xff;
        private byte _count = 0xff;
        #endregion

        #region properties
        public byte EditorMode
        {
            get { return _editormode; }
            set { _editormode = value; }
        }

        public byte ReferenceAssignement
        {
            get { return _referenceassignement; }
            set { _referenceassignement = value; }
        }

        public byte DefaultValue
        {
            get { return _defaultvalue; }
            set { _defaultvalue = value; }
        }

        public byte Start
        {
            get { return _start; }
            set { _start = value; }
        }

        public byte Count
        {
            get { return _count; }
            set { _count = value; }
        }
        #endregion
    }
}
