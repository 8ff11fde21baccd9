/*
 * Maps an update manifest's XML to objects: the root's ClassicVersion element holds a
 * Distributions wrapper of repeated Distribution entries.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DradaLor.Updating.Entities
{
    [XmlRoot]
    public class Distributions
    {
        public Distributions()
        {
        }

        /// <summary>
        /// With XmlElement on the list, each Distribution is a direct repeated child element, with
        /// no extra wrapping list element.
        /// </summary>
        [XmlElement]
        public List<Distribution> Distribution { get; set; }
    }

    [XmlRoot]
    public class PkiClientManifest
    {
        public PkiClientManifest()
        {
        }

        [XmlElement(ElementName = "ClassicVersion")]
        public Distributions Distributions { get; set; }
    }
}
