namespace Obratia.Soa.Vocabulary
{
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Obratia.Soa.ComponentModel;

    /// <summary>
    /// GPU type
    /// </summary>
    [TypeConverter(typeof(SoaEnumConverter<GPUType>))]
    public enum GPUType
    {
        /// <summary>
        /// The Name attribute is the label users see, while XmlEnum is the persisted key; keep the
        /// keys stable.
        /// </summary>
        [Name("Lightspeed M2075")]
        [XmlEnum("m2075")]
        M2075,

        /// <summary>
        /// Stored as "k20" in XML documents.
        /// </summary>
        [Name("Lightspeed K20")]
        [XmlEnum("k20")]
        K20,

        /// <summary>
        /// Stored as "vantageserver" in XML; this entry names a server target, not a GPU card.
        /// </summary>
        [Name("Vantage Server")]
        [XmlEnum("vantageserver")]
        VantageServer,

        /// <summary>
        /// Lightspeed's 2x Kepler GPU
        /// </summary>
        [Name("Lightspeed K80")]
        [XmlEnum("k80")]
        K80,

        /// <summary>
        /// Lightspeed's 1x Kepler GPU
        /// </summary>
        [Name("Lightspeed K40")]
        [XmlEnum("k40")]
        K40,

        /// <summary>
        /// The label says GPU-2017 while the stored key is "liveM4"; the key must not be changed to
        /// match the label.
        /// </summary>
        [Name("Lightspeed Live GPU-2017")]
        [XmlEnum("liveM4")]
        LiveM4,

        /// <summary>
        /// Tesla's M60 GPU
        /// </summary>
        [Name("Tesla M60")]
        [XmlEnum("m60")]
        M60,

        /// <summary>
        /// Placeholder for a generic M4 GPU, or a Tesla M60 operating in single chip mode
        /// </summary>
        [Name("Generic M4")]
        [XmlEnum("genericM4")]
        GenericM4,

        /// <summary>
        /// Tesla M6 for blades
        /// </summary>
        [Name("Tesla M6")]
        [XmlEnum("m6")]
        M6,

        /// <summary>
        /// Lightspeed Live with p4 or T4 gpus
        /// </summary>
        [Name("Lightspeed Live GPU-2018")]
        [XmlEnum("liveP4")]
        LiveP4,

        /// <summary>
        /// A generic P4 codec target for Quadro P4000 or Tesla P4
        /// </summary>
        [Name("Generic P4")]
        [XmlEnum("genericP4")]
        GenericP4,

        /// <summary>
        /// Lightspeed v5 with Pascal GPUs
        /// </summary>
        [Name("Lightspeed G5")]
        [XmlEnum("G5")]
        G5,

        /// <summary>
        /// Lightspeed v6 with Turing RTX GPUs
        /// </summary>
        [Name("Lightspeed G6")]
        [XmlEnum("g6")]
        G6,

        /// <summary>
        /// Tesla P40
        /// </summary>
        [Name("Tesla P40")]
        [XmlEnum("P40")]
        TeslaP40,

        /// <summary>
        /// Tesla P100
        /// </summary>
        [Name("Tesla P100")]
        [XmlEnum("P100")]
        TeslaP100,
    }
}
