/*
 * A menu node that holds child schema items in insertion order. AddItem numbers each child by its
 * position and passes a disabled attribute state down to it. SetMenuEnabled cascades the
 * menu-enabled flag to every child. VisibleSchemaItems is rebuilt on each read from the children
 * whose AttributeVisible is set, and RaiseItemProperties notifies bindings to read it again.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace Commander.Core.Schema.Models.Items
{
    public class SchemaItemMenu : SchemaItem
    {
        private bool _expanded;

        /// <summary>
        /// LanguageID 1 selects the first text; any other ID selects the second.
        /// </summary>
        public override string GetLabelInfo()
        {
            return (LanguageID == 1 ? "Menü öffnen" : "Open menu");
        }

        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                _expanded = value;
                RaisePropertyChanged(() => Expanded);
            }
        }

        /// <summary>
        /// Enabling or disabling events also sets MenuEnabled with the same value.
        /// </summary>
        internal override void SetEventEnabled(bool value)
        {
            base.SetEventEnabled(value);
            MenuEnabled = value;
        }

        internal override void SetMenuEnabled(bool value)
        {
            base.SetMenuEnabled(value);
            foreach (var item in _schemaitems)
            {
                item.MenuEnabled = value;
            }
        }

        private ObservableCollection<SchemaItem> _schemaitems;

        public ObservableCollection<SchemaItem> SchemaItems
        {
            get { return _schemaitems; }
            set { _schemaitems = value; }
        }

        /// <summary>
        /// A new collection on every read, so it reflects visibility at that moment but does not
        /// follow later changes to SchemaItems.
        /// </summary>
        public ObservableCollection<SchemaItem> VisibleSchemaItems => GetFilteredSchemaItems(_schemaitems);

        public int Count => _schemaitems.Count;

        public void Clear()
        {
            _schemaitems.Clear();
        }

        /// <summary>
        /// ItemIndex is the count before adding, so the first child gets 0. A child added to a menu
        /// whose attribute is disabled is disabled too; an enabled menu leaves the child's state
        /// alone.
        /// </summary>
        public void AddItem(SchemaItem item)
        {
            item.ItemIndex = Count;
            if (!AttributeEnabled)
                item.AttributeEnabled = false;
            _schemaitems.Add(item);
        }


        public SchemaItemMenu(SchemaObject schema)
            : base(schema)
        {
            _schemaitems = new ObservableCollection<SchemaItem>();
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

        /// <summary>
        /// VisibleSchemaItems is raised so bindings rebuild the filtered list after item properties
        /// change.
        /// </summary>
        public override void RaiseItemProperties()
        {
            base.RaiseItemProperties();
            RaisePropertyChanged(() => VisibleSchemaItems);
        }
    }
}
