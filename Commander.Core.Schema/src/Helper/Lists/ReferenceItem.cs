/*
 * Pairs a ushort reference with a ushort bit pattern. Both start at 0xffff until they are
 * assigned.
 */
namespace Commander.Core.Schema.Helper.Lists
{
    public class ReferenceItem
    {
        #region members
        private ushort _reference = 0xffff;
        private ushort _bitpattern = 0xffff;
        #endregion

        #region properties
        public ushort Reference
        {
            get { return _reference; }
            set { _reference = value; }
        }

        public ushort BitPattern
        {
            get { return _bitpattern; }
            set { _bitpattern = value; }
        }
        #endregion
    }
}
