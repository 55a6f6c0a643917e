/*
 * A base model for a web endpoint: a GUID identity, a type and a label, saved as child elements of
 * an XML node through XmlHelper. A new item gets a fresh GUID, which OpenItemXml replaces with the
 * stored one, so the identity survives a save and reload. Only Label raises change notifications
 * for bound views.
 */
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Xml;
using System;
using System.Xml.Linq;

namespace Melvato.Core.Common.Helpers.Web.Items
{
    public class WebItem : MvxNotifyPropertyChanged
    {
        private Guid _id;
        private Constants.WebTypes _type;
        private string _label;

        public Guid ID
        {
            get
            {
                return _id;
            }
        }

        public Constants.WebTypes Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        public string Label
        {
            get
            {
                return _label;
            }
            set
            {
                _label = value;

                // The expression form lets MvvmCross take the property name "Label" from the
                // lambda.
                RaisePropertyChanged(() => Label);
            }
        }

        public WebItem()
        {
            _id = Guid.NewGuid();
        }

		public virtual void OpenItemXml(XElement xroot)
		{
			XElement element;

			// A missing element leaves the current value. An Id that does not parse becomes
			// Guid.Empty through XmlToGuid.
			element = XmlHelper.SelectXElement(xroot, "Id");

			if (element != null)
			{
				_id = XmlHelper.XmlToGuid(element.Value);
			}

			element = XmlHelper.SelectXElement(xroot, "Label");

			if (element != null)
			{
				// The label is set on the field, so no PropertyChanged is raised during loading.
				_label = element.Value;
			}
		}

		public virtual void SaveItemXml(XElement xroot)
		{
			XmlHelper.AddXElement(xroot, "Id", XmlHelper.GuidToXml(_id));
			// The type is stored as its integer text, not as its name.
			XmlHelper.AddXElement(xroot, "Type", XmlHelper.EnumToXml<Constants.WebTypes>(_type));
			XmlHelper.AddXElement(xroot, "Label", _label);
		}
	}
}
