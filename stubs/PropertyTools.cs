// Stand-in for the property grid's attributes (PropertyTools.DataAnnotations), which no registry
// here serves. They only annotate config properties for the host's property grid.
using System;

namespace PropertyTools.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class DisplayNameAttribute : Attribute
    {
        public DisplayNameAttribute(string displayName) { }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class VisibleByAttribute : Attribute
    {
        public VisibleByAttribute(string propertyName, bool value) { }
    }
}
