/*
 * Keeps an observable list of ReferenceItem entries keyed by their Reference value. AddReference
 * updates the bit pattern of the first entry with the same reference, or appends a new entry when
 * there is none.
 */
using System.Collections.ObjectModel;

namespace Commander.Core.Schema.Helper.Lists
{
    public class ReferenceList : ObservableCollection<ReferenceItem>
    {
        public void AddReference(ushort reference, ushort bitpattern)
        {
            foreach (var item in this)
            {
                if (item.Reference == reference)
                {
                    item.BitPattern = bitpattern;
                    // Returning here keeps one entry per reference and means the collection raises
                    // no Add notification on an update.
                    return;
                }
            }
            var referenceitem = new ReferenceItem() { Reference = reference, BitPattern = bitpattern };
            this.Add(referenceitem);
        }
    }
}
