using System;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace Ralronix.Core.Configuration
{
    /// <summary>
    /// A configuration element holding a list of settings objects, one child element each, e.g.
    /// &lt;Detectors&gt;&lt;add Name="D1" PCEName="P1"/&gt;&lt;/Detectors&gt;. Each attribute of a
    /// child sets the item's public property of the same name through DeserializeAttribute.
    /// </summary>
    public class ConfigurationElementCollection<T> : ConfigurationElement where T : ConfigurationContainer, new()
    {
        private Collection<T> items = new Collection<T>();

        public Collection<T> Items
        {
            get { return items; }
        }

        public int Count
        {
            get { return items.Count; }
        }

        protected override void DeserializeElement(XmlReader reader, bool serializeCollectionKey)
        {
            XElement element;
            bool empty = reader.IsEmptyElement;
            // The subtree reader leaves the outer reader on this element's end, as the base expects.
            using (XmlReader subtree = reader.ReadSubtree())
            {
                element = XElement.Load(subtree);
            }
            if (empty)
            {
                reader.Read();
            }

            items.Clear();
            foreach (XElement child in element.Elements())
            {
                T item = new T();
                foreach (XAttribute attribute in child.Attributes())
                {
                    PropertyInfo property = typeof(T).GetProperty(attribute.Name.LocalName);
                    if (property == null || !property.CanWrite)
                    {
                        continue;
                    }
                    object value = item.DeserializeAttribute(attribute.Value, property.PropertyType);
                    if (value != null)
                    {
                        property.SetValue(item, value, null);
                    }
                }
                items.Add(item);
            }
        }
    }
}
