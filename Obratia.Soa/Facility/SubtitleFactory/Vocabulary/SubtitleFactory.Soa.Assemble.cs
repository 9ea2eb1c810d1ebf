/*
 * Describes a serializable subtitle assemble action made of three observable lists of inputs,
 * outputs and transcoders, plus a configuration, a path string and a licensing feature. Each list
 * setter hooks the list's CollectionChanged event, and that handler hooks the PropertyChanged
 * event of every item added later, so an edit anywhere inside a list is raised again as a change
 * of the list property itself. AutoPopulate fills in the media of the only input when there is
 * exactly one candidate. The UpdateDefinition overloads patch readers, writers and transcoders by
 * list position. GenerateActionCloudCost turns readers and writers into packaging or encoding cost
 * entries that carry the resolved license features, and Extract returns a trimmed clone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace Obratia.Soa.Facility.SubtitleFactory.Vocabulary
{
    using Vocabulary = Obratia.Soa.Vocabulary;

    /// <summary>
    /// XmlSerializer maps the class to an Assemble root element. Because XmlElement is placed on
    /// collection properties, the Input, Output and Transcoder lists serialize as repeated sibling
    /// elements in the same namespace, with no wrapping element.
    /// </summary>
    [XmlRoot("Assemble", Namespace = "urn:obratia.net:soa:subtitlefactory")]
    [Serializable]
    public class Assemble : SubtitleFactoryAction, Vocabulary.ILicensable
    {
        /// <summary>
        /// Backing list for Inputs. In this class it is assigned only through the property setter,
        /// so the change handler is always attached.
        /// </summary>
        ObservableCollection<Input> inputs;
        [XmlElement("Input", Namespace = "urn:obratia.net:soa:subtitlefactory")]
        public ObservableCollection<Input> Inputs
        {
            get
            {
                return inputs;
            }
            set
            {
                // Assigning the same instance again returns early, which avoids a duplicate
                // notification and stops the handler from being attached twice.
                if (inputs == value)
                {
                    return;
                }
                else
                {
                    inputs = value;
                    // A null value is stored and announced like any other value, but no collection
                    // handler is attached in that case.
                    OnPropertyChanged("Inputs");
                    if (inputs != null)
                    {
                        inputs.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(InputsCollectionChanged);
                    }
                }
            }
        }
        /// <summary>
        /// Runs for any add, remove, replace, move or reset of the input list. It announces a
        /// change of Inputs and subscribes each newly added Input, so later edits to that Input are
        /// forwarded by InputPropertyChanged.
        /// </summary>
        void InputsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Inputs");
            // Remove and Reset events carry no NewItems, so those events only raise the
            // notification.
            if (e.NewItems != null)
            {
                foreach (Input item in e.NewItems)
                {
                    item.PropertyChanged += new PropertyChangedEventHandler(InputPropertyChanged);
                }
            }
        }
        /// <summary>
        /// Forwards any property change of a contained Input as a change of Inputs. The name of the
        /// inner property that changed is not passed on.
        /// </summary>
        void InputPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Inputs");
        }

        /// <summary>
        /// Outputs here and Transcoders below use the same pattern as Inputs. The setter skips the
        /// same instance, notifies, and hooks CollectionChanged, and added items forward their
        /// PropertyChanged events under the list's property name.
        /// </summary>
        ObservableCollection<Output> outputs;
        [XmlElement("Output", Namespace = "urn:obratia.net:soa:subtitlefactory")]
        public ObservableCollection<Output> Outputs
        {
            get
            {
                return outputs;
            }
            set
            {
                if (outputs == value)
                {
                    return;
                }
                else
                {
                    outputs = value;
                    OnPropertyChanged("Outputs");
                    if (outputs != null)
                    {
                        outputs.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OutputsCollectionChanged);
                    }
                }
            }
        }
        void OutputsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Outputs");
            if (e.NewItems != null)
            {
                foreach (Output item in e.NewItems)
                {
                    item.PropertyChanged += new PropertyChangedEventHandler(OutputPropertyChanged);
                }
            }
        }
        void OutputPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Outputs");
        }

        ObservableCollection<Transcoder> transcoders;
        [XmlElement("Transcoder", Namespace = "urn:obratia.net:soa:subtitlefactory")]
        public ObservableCollection<Transcoder> Transcoders
        {
            get
            {
                return transcoders;
            }
            set
            {
                if (transcoders == value)
                {
                    return;
                }
                else
                {
                    transcoders = value;
                    OnPropertyChanged("Transcoders");
                    if (transcoders != null)
                    {
                        transcoders.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(TranscodersCollectionChanged);
                    }
                }
            }
        }
        void TranscodersCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Transcoders");
            if (e.NewItems != null)
            {
                foreach (Transcoder item in e.NewItems)
                {
                    item.PropertyChanged += new PropertyChangedEventHandler(TranscoderPropertyChanged);
                }
            }
        }
        void TranscoderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Transcoders");
        }

        /// <summary>
        /// Configuration and DibPath are plain stored values: unlike the three lists, setting them
        /// raises no PropertyChanged event.
        /// </summary>
        Configuration configuration;
        public Configuration Configuration
        {
            get
            {
                return configuration;
            }
            set
            {
                configuration = value;
            }
        }

        private string dibPath;
        public string DibPath
        {
            get { return dibPath; }
            set { dibPath = value; }
        }

        /// <summary>
        /// The lists are created through the property setters rather than the fields, so each one
        /// starts empty with its CollectionChanged handler already attached.
        /// </summary>
        public Assemble()
        {
            Inputs = new ObservableCollection<Input>();
            Outputs = new ObservableCollection<Output>();
            Transcoders = new ObservableCollection<Transcoder>();
            Configuration = new Configuration();

            // Every new Assemble starts with the inherited CloudPortPhase2Allowed flag set to
            // true.
            CloudPortPhase2Allowed = true;
        }

        #region ILicensable implementation
        /// <summary>
        /// Runs the base population first, then fills in media in only one case. There must be
        /// exactly one input, its source type must be FileLocation, its Media must still be null,
        /// and GetMediaAvailable must yield exactly one Media. For example, one file input with two
        /// available media leaves Media unset, and a Media that is already set is never replaced.
        /// </summary>
        public override void AutoPopulate(IActionDesign actionDesign)
        {
            base.AutoPopulate(actionDesign);
            if ((Inputs.Count == 1) && (Inputs[0].InputSourceType == InputSourceType.FileLocation))
            {
                if (Inputs[0].Media == null)
                {
                    List<Obratia.Soa.Vocabulary.Media> medias = GetMediaAvailable(actionDesign);
                    if (medias.Count == 1)
                    {
                        Inputs[0].Media = medias[0];
                    }
                }
            }
        }

        /// <summary>
        /// Plain stored Feature with no change notification.
        /// </summary>
        Obratia.Soa.Vocabulary.Feature myFeature;
        public Obratia.Soa.Vocabulary.Feature Feature
        {
            get { return myFeature; }
            set { myFeature = value; }
        }

        /// <summary>
        /// Keys are zero-based positions in Inputs, not identifiers, and each reader is handed to
        /// the Input at that position through SetReader. A key below zero, or not below
        /// Inputs.Count, makes the indexer throw ArgumentOutOfRangeException, and the entries
        /// enumerated before that key stay applied.
        /// </summary>
        public void UpdateDefinition(System.Collections.Generic.Dictionary<int, Reader> dicInput)
        {
            foreach (KeyValuePair<int, Reader> item in dicInput)
            {
                this.Inputs[item.Key].SetReader(item.Value);
            }
        }
        /// <summary>
        /// Uses the same position rule as the reader overload, applied to Outputs through
        /// SetWriter.
        /// </summary>
        public void UpdateDefinition(System.Collections.Generic.Dictionary<int, Writer> dicOutput)
        {
            foreach (KeyValuePair<int, Writer> item in dicOutput)
            {
                this.Outputs[item.Key].SetWriter(item.Value);
            }
        }
        /// <summary>
        /// Unlike the other two overloads, this one replaces the Transcoder object itself at the
        /// position. ObservableCollection reports that as a Replace whose NewItems holds the new
        /// transcoder, so TranscodersCollectionChanged subscribes it and announces Transcoders.
        /// </summary>
        public void UpdateDefinition(System.Collections.Generic.Dictionary<int, Transcoder> dicTranscoders)
        {
            foreach (KeyValuePair<int, Transcoder> item in dicTranscoders)
            {
                this.Transcoders[item.Key] = item.Value;
            }
        }

        /// <summary>
        /// Builds one cost description from readers and writers; transcoders add nothing to it.
        /// Each input that has a reader and a container becomes a packaging entry named after the
        /// container. Each output that has a writer and a container becomes either an encoding
        /// entry or a packaging entry, never both.
        /// </summary>
        public CloudCostAction GenerateActionCloudCost()
        {
            Obratia.Soa.Reflection.LicenseResolver oLicenseResolver = new Obratia.Soa.Reflection.LicenseResolver();
            CloudCostAction oCloudCostAction = new CloudCostAction();

            foreach (Input oInput in Inputs)
            {
                // An input whose reader or container is missing adds no entry at all.
                if ((oInput.Reader != null) && (oInput.Reader.Container != null))
                {
                    CloudCostPackaging oPackage = new CloudCostPackaging(oInput.Reader.Container.Name);
                    // LicenseResolver resolves the features with the reader treated as a Reader
                    // type, and every feature it returns is copied onto the package.
                    List<Obratia.Soa.Vocabulary.Feature> oInputsFeature = oLicenseResolver.ResolveLicense(oInput.Reader, typeof(Reader));

                    foreach (Obratia.Soa.Vocabulary.Feature oFeature in oInputsFeature)
                    {
                        oPackage.AddFeature(oFeature);
                    }

                    oCloudCostAction.Packages.Add(oPackage);

                }
            }

#region Output
            // Parameter identifiers looked up in the Subtitle Style selection: the first supplies
            // Width and the second supplies Height.
            Guid SubtitleWidthParam = new Guid("{B770B737-EADD-4886-87BA-BED886307C74}");
            Guid SubtitleHeightParam = new Guid("{C7D6621B-76E0-4A63-BC7C-E5C91D498216}");
            foreach (Output oOutput in Outputs)
            {
                if ((oOutput.Writer != null) && (oOutput.Writer.Container != null))
                {
                    CloudCostPackaging oPackage = new CloudCostPackaging(oOutput.Writer.Container.Name);
                    List<Obratia.Soa.Vocabulary.Feature> oOutputsFeature = oLicenseResolver.ResolveLicense(oOutput.Writer, typeof(Writer));

                    // An output counts as an encoding only when four things hold. Its writer must
                    // be one of the three listed identifiers, and its container must have a
                    // selection named Subtitle Style (case-insensitive, current culture). That
                    // selection's chosen collection must also contain the width parameter; a
                    // height parameter on its own does not qualify.
                    bool bIsEncoding = false;
                    if (oOutput.Writer.Identifier == SubtitleFactory.MovContainerWriterIdentifier
                    || oOutput.Writer.Identifier == SubtitleFactory.DvbSubContainerIdentifier
                    || oOutput.Writer.Identifier == SubtitleFactory.DvbSubContainerWriterIdentifier)
                    {
                        Obratia.Soa.Vocabulary.Selection oSelection = oOutput.Writer.Container.Selections.FirstOrDefault(S => S.Name.Equals("Subtitle Style", StringComparison.CurrentCultureIgnoreCase));
                        if (oSelection != null)
                        {
                            int Width = 0, Height = 0;
                            Obratia.Soa.Vocabulary.Parameter oSubtitleWidthParameter = oSelection.SelectedCollection.Parameters.FirstOrDefault(P => P.Identifier == SubtitleWidthParam);
                            Obratia.Soa.Vocabulary.Parameter oSubtitleHeightParameter = oSelection.SelectedCollection.Parameters.FirstOrDefault(P => P.Identifier == SubtitleHeightParam);

                            if (oSubtitleWidthParameter != null)
                            {
                                bIsEncoding = true;
                                // The cast unboxes Value, so Value must hold an int; any other
                                // boxed type throws InvalidCastException.
                                Width = (int)oSubtitleWidthParameter.Value;
                            }

                            // Height stays 0 when its parameter is absent. For example, a width of
                            // 1920 with no height parameter produces an encoding of 1920 by 0.
                            if (oSubtitleHeightParameter != null)
                            {
                                Height = (int)oSubtitleHeightParameter.Value;
                            }

                            // The encoding entry receives all the writer's resolved features and
                            // takes the place of a package for this output.
                            if (bIsEncoding)
                            {
                                CloudCostEncoding oEncoding = new CloudCostEncoding(oOutput.Writer.Container.Name);
                                oEncoding.Width = Width;
                                oEncoding.Height = Height;

                                foreach (Obratia.Soa.Vocabulary.Feature oFeature in oOutputsFeature)
                                {
                                    oEncoding.AddFeature(oFeature);
                                }

                                oCloudCostAction.Encodings.Add(oEncoding);
                            }
                        }
                    }

                    //Package
                    if (!bIsEncoding)
                    {
                        // This path is reached by every other writer, and by the three subtitle
                        // writers that lack the width parameter. The package built above is added
                        // to the action only on this path.
                        foreach (Obratia.Soa.Vocabulary.Feature oFeature in oOutputsFeature)
                        {
                            oPackage.AddFeature(oFeature);
                        }

                        oCloudCostAction.Packages.Add(oPackage);
                    }
                }
            }
#endregion
            return oCloudCostAction;
        }

#endregion

        /// <summary>
        /// Produces a trimmed copy for export. On the clone it clears Manual on readers, writers,
        /// transcoders and the filters that remain, drops disabled streams and filters, and lets
        /// each writer container prune itself.
        /// </summary>
        public override Vocabulary.Document Extract()
        {
            // The cast requires Clone to produce an Assemble, and every change below is applied to
            // that copy.
            Assemble assemble = (Assemble)this.Clone();

            if (assemble.Inputs != null)
            {
                foreach (Input oInput in assemble.Inputs)
                {
                    if (oInput.Reader != null)
                    {
                        oInput.Reader.Manual = null;
                        if ((oInput.Reader.Container != null) && (oInput.Reader.Container.Streams != null))
                        {
                            // Remove receives a predicate that selects disabled streams, and its
                            // result replaces Streams.
                            oInput.Reader.Container.Streams = oInput.Reader.Container.Streams.Remove(s => s.Enabled == false);
                        }
                    }
                }
            }

            if (assemble.Outputs != null)
            {
                foreach (Output oOutput in assemble.Outputs)
                {
                    if (oOutput.Writer != null)
                    {
                        oOutput.Writer.Manual = null;
                        if (oOutput.Writer.Container != null)
                        {
                            // Output containers are trimmed by their own PruneForExtract method
                            // rather than by stream filtering here.
                            oOutput.Writer.Container.PruneForExtract();
                        }
                    }
                }
            }

            if (assemble.Transcoders != null)
            {
                foreach (Transcoder oTranscoder in assemble.Transcoders)
                {
                    oTranscoder.Manual = null;
                    if (oTranscoder.Filters != null)
                    {
                        // Filters are trimmed first, so that Manual is cleared only on the filters
                        // that remain in the list.
                        oTranscoder.Filters = oTranscoder.Filters.Remove(f => !f.Enabled);
                        foreach (Obratia.Soa.Vocabulary.Filter oFilter in oTranscoder.Filters)
                        {
                            oFilter.Manual = null;
                        }
                    }
                    // Decode streams are trimmed with the same disabled-stream predicate used for
                    // the reader containers.
                    if ((oTranscoder.Decode != null) && (oTranscoder.Decode.Streams != null))
                    {
                        oTranscoder.Decode.Streams = oTranscoder.Decode.Streams.Remove(f => f.Enabled == false);
                    }
                }
            }

            return assemble;
        }
    }
}
