// Stand-in for Revit 2013's API (Autodesk.Revit.DB): the shared parameter file, in the stand-in's own plain text
// format: tab-separated lines "GROUP<tab>name" and "PARAM<tab>group<tab>name<tab>type<tab>guid<tab>visible(1|0)";
// lines starting with '#' and blank lines are ignored, so an empty file is valid. Every Create rewrites the file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>An open shared parameter file (Application.OpenSharedParameterFile).</summary>
    public class DefinitionFile
    {
        private readonly string mPath;

        internal DefinitionFile(string path)
        {
            mPath = path;
            Groups = new DefinitionGroups(this);
            foreach (string[] fields in File.ReadAllLines(path).Select(l => l.Split('\t')))
            {
                if (fields[0] == "GROUP" && fields.Length >= 2)
                {
                    Groups.Add(fields[1]);
                }
                else if (fields[0] == "PARAM" && fields.Length >= 6)
                {
                    (Groups[fields[1]] ?? Groups.Add(fields[1])).Definitions.Items.Add(new ExternalDefinition(fields[2],
                        ModelFile.Parse<ParameterType>(fields[3]), new Guid(fields[4]), fields[5] == "1"));
                }
            }
        }

        public DefinitionGroups Groups { get; }

        internal void Write()
        {
            List<string> lines = new List<string> { "# Revit stand-in shared parameter file: GROUP<tab>name, PARAM<tab>group<tab>name<tab>type<tab>guid<tab>visible" };
            foreach (DefinitionGroup group in Groups.Items)
            {
                lines.Add("GROUP\t" + group.Name);
                lines.AddRange(group.Definitions.Items.Select(d =>
                    string.Join("\t", "PARAM", group.Name, d.Name, d.ParameterType.ToString(), d.GUID.ToString(), d.Visible ? "1" : "0")));
            }
            File.WriteAllLines(mPath, lines);
        }
    }

    /// <summary>The groups of a shared parameter file.</summary>
    public class DefinitionGroups
    {
        private readonly DefinitionFile mFile;

        internal DefinitionGroups(DefinitionFile file)
        {
            mFile = file;
        }

        internal List<DefinitionGroup> Items { get; } = new List<DefinitionGroup>();

        /// <summary>The group of that name, or null.</summary>
        public DefinitionGroup this[string name] => Items.FirstOrDefault(g => g.Name == name);

        /// <summary>Adds a group and writes the file.</summary>
        public DefinitionGroup Create(string name)
        {
            DefinitionGroup group = Add(name);
            mFile.Write();
            return group;
        }

        internal DefinitionGroup Add(string name)
        {
            DefinitionGroup group = new DefinitionGroup(mFile, name);
            Items.Add(group);
            return group;
        }
    }

    /// <summary>A named group of shared parameter definitions.</summary>
    public class DefinitionGroup
    {
        internal DefinitionGroup(DefinitionFile file, string name)
        {
            Name = name;
            Definitions = new Definitions(file);
        }

        public string Name { get; }

        public Definitions Definitions { get; }
    }

    /// <summary>The definitions of a group.</summary>
    public class Definitions : IEnumerable<Definition>
    {
        private readonly DefinitionFile mFile;

        internal Definitions(DefinitionFile file)
        {
            mFile = file;
        }

        internal List<ExternalDefinition> Items { get; } = new List<ExternalDefinition>();

        /// <summary>Adds an external definition with a new GUID and writes the file.</summary>
        public Definition Create(string name, ParameterType type, bool visible)
        {
            ExternalDefinition definition = new ExternalDefinition(name, type, Guid.NewGuid(), visible);
            Items.Add(definition);
            mFile.Write();
            return definition;
        }

        public IEnumerator<Definition> GetEnumerator() => Items.Cast<Definition>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
