// Stand-in for the host program's property bags, which list a hardware system's details as rows
// (category, name, value). Plain behaviour only.
using System;
using System.Collections.Generic;
using Agilent.BasebandStudio.N5101A;

namespace Agilent.BasebandStudio.HwSystem
{
    public class PropertySpec
    {
        public PropertySpec(string name, Type type, string category)
            : this(name, type, category, null, null)
        {
        }

        public PropertySpec(string name, Type type, string category, string description, object defaultValue)
        {
            Name = name;
            Category = category;
        }

        public string Name { get; private set; }
        public string Category { get; private set; }
        public Attribute[] Attributes { get; set; }
    }

    public class HwSystemPropertyBag
    {
        private readonly List<PropertySpec> m_properties = new List<PropertySpec>();

        public List<PropertySpec> Properties
        {
            get { return m_properties; }
        }

        /// <summary>How the host reads a row's value.</summary>
        public string GetPropertyValue(PropertySpec property)
        {
            return GetHwSystemPropertyValue(property);
        }

        protected virtual string GetHwSystemPropertyValue(PropertySpec property)
        {
            return "";
        }
    }

    public class N5101A_HwSystem_PropertyBag : HwSystemPropertyBag
    {
        private const string N5101AType = "N5101A";
        protected N5101A_HwSystem m_hwSystem;
        private readonly bool m_showConnectionOnly;
        private readonly Dictionary<PropertySpec, string> m_types = new Dictionary<PropertySpec, string>();

        public N5101A_HwSystem_PropertyBag(N5101A_HwSystem hwSystem, bool showConnectionOnly)
        {
            m_hwSystem = hwSystem;
            m_showConnectionOnly = showConnectionOnly;
            AddHwSystemProperties();
        }

        public bool ShowConnectionOnly
        {
            get { return m_showConnectionOnly; }
        }

        /// <summary>Adds the N5101A rows: the card, and in the full view its DRAM too.</summary>
        protected virtual void AddHwSystemProperties()
        {
            AddProperty(new PropertySpec("N5101A PCI Card", typeof(string), "1. Connection"), N5101AType);
            if (!ShowConnectionOnly)
            {
                AddProperty(new PropertySpec("DRAM", typeof(string), "2. N5101A Details"), N5101AType);
            }
        }

        protected bool IsPropertyOfType(PropertySpec property, string type)
        {
            string propertyType;
            return m_types.TryGetValue(property, out propertyType) && propertyType == type;
        }

        protected string GetN5101APropertyValue(string name, N5101AResource n5101A)
        {
            if (n5101A == null)
            {
                return "Not installed";
            }
            return name == "DRAM" ? N5101A_HwSystem_SelfTestsEngine.TestForDram(n5101A).ToString() : n5101A.Name;
        }

        protected override string GetHwSystemPropertyValue(PropertySpec property)
        {
            return IsPropertyOfType(property, N5101AType) ? GetN5101APropertyValue(property.Name, m_hwSystem.N5101A) : "";
        }

        private void AddProperty(PropertySpec property, string type)
        {
            Properties.Add(property);
            m_types[property] = type;
        }
    }
}
