/*
 * One table row that collects the cell items AddColumn creates for it, one per column. Its label
 * is its ID, such as "01" as assigned by the table. VisibleSchemaItems is rebuilt on each read
 * from the cells whose AttributeVisible is set.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace Commander.Core.Schema.Models.Items
{
    public class SchemaRowItem : SchemaItem
    {
        public SchemaRowItem(SchemaObject schema)
            : base(schema)
        {
            _schemaitems = new ObservableCollection<SchemaItem>();
        }

        private ObservableCollection<SchemaItem> _schemaitems;
        public ObservableCollection<SchemaItem> SchemaItems
        {
            get { return _schemaitems; }
            set { _schemaitems = value; }
        }

        /// <summary>
        /// A new collection on every read, so later visibility changes need a fresh read.
        /// </summary>
        public ObservableCollection<SchemaItem> VisibleSchemaItems => GetFilteredSchemaItems(_schemaitems);

        public int Count => _schemaitems.Count;

        public override string GetLabel()
        {
            return ID;
        }

        /// <summary>
        /// Null entries are left out instead of failing the filter.
        /// </summary>
        private bool FilterMethod(SchemaItem item)
        {
            if (item == null)
                return false;
            return item.AttributeVisible;
        }

        private ObservableCollection<SchemaItem> GetFilteredSchemaItems(ObservableCollection<SchemaItem> items)
        {
            var filteredItems = new ObservableCollection<SchemaItem>();

            var filteredList = items.Where(p => FilterMethod(p));

            foreach (var model in filteredList)
            {
                filteredItems.Add(model);
            }
            return filteredItems;
        }
    }
}
