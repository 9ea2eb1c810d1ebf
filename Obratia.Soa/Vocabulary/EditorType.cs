namespace Obratia.Soa.Vocabulary
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Represents an enumerated type that describes possible editor
    /// types for a specific value.
    /// </summary>
    [Flags]
    public enum EditorType
    {
        /// <summary>
        /// Use the default editing style.
        /// </summary>
        [XmlEnum("default")]
        Default = 0,

        /// <summary>
        /// Present the value using a spinner control.
        /// </summary>
        [XmlEnum("spinner")]
        Spinner = 1,

        /// <summary>
        /// Present the value using a high-radix spinner control.
        /// </summary>
        [XmlEnum("hexspinner")]
        HexSpinner = 2,

        /// <summary>
        /// Present the value using a slider control.
        /// </summary>
        [XmlEnum("slider")]
        Slider = 3,

        /// <summary>
        /// Present the value using a slider control with a text field.
        /// </summary>
        [XmlEnum("slider_with_textfield")]
        SliderWithTextField = 4,

        /// <summary>
        /// Present the value using the file browser control.
        /// </summary>
        [XmlEnum("filebrowser")]
        FileBrowser = 5,

        /// <summary>
        /// Present the value using the time controls.
        /// </summary>
        [XmlEnum("time")]
        Time = 6,

        /// <summary>
        /// Present the value using the date controls
        /// </summary>
        [XmlEnum("date")]
        Date = 7,

        /// <summary>
        /// Present the value using a combo box.
        /// </summary>
        [XmlEnum("boolean_as_combobox")]
        BooleanAsComboBox = 8,

        /// <summary>
        /// Present the value using a timecode control which hides frame per second editing.
        /// </summary>
        [XmlEnum("timecode_hide_fps")]
        TimecodeHideFps = 9,

        /// <summary>
        /// Present the value using a multiline text field.
        /// </summary>
        [XmlEnum("multiline_text_field")]
        MultilineTextField = 10,

        /// <summary>
        /// Present the value using a folder browser control which hides the browse button
        /// </summary>
        [XmlEnum("folderbrowsernobutton")]
        FolderBrowserNoButton = 11,

        [XmlEnum("numerical")]
        Numerical = 12,

        [XmlEnum("text")]
        Text = 13,

        [XmlEnum("file")]
        File = 14,

        [XmlEnum("fileload")]
        FileLoad = 15,

        [XmlEnum("fileload_with_variable")]
        FileLoadWithVariable = 16,

        [XmlEnum("openfile")]
        OpenFile = 17,

        [XmlEnum("combo")]
        Combo = 18,

        [XmlEnum("timecode")]
        TimeCode = 19,

        [XmlEnum("dropframe_timecode")]
        DropFrameTimecode = 20,

        [XmlEnum("dropframe_timecode_editor")]
        DropFrameTimecodeEditor = 21,

        [XmlEnum("dropframe_timecode_editor_nofr")]
        DropFrameTimecodeEditorNoFR = 22,
    }
}
