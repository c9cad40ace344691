using System;

namespace Moonlit.Configuration;

// No AttributeUsage: the installer itself skips the types that can't be bound.
public class ConfigurationSectionAttribute : Attribute
{
    public ConfigurationSectionAttribute(string sectionName)
    {
        SectionName = sectionName;
    }

    public string SectionName { get; }
}
