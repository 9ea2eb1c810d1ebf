/*
 * Describes a serializable subtitle composition action with the same shape as Assemble. It has
 * observable Input, Output and Transcoder lists whose changes are raised again as changes of the
 * list property, including property edits of items added later, plus a configuration, a path and a
 * feature. AutoPopulate, the position-based UpdateDefinition overloads and GenerateActionCloudCost
 * work the same way as in Assemble. It differs from Assemble in having no Extract override and in
 * its constructor not setting CloudPortPhase2Allowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Obratia.Soa.Facility.SubtitleFactory.Vocabulary
{
    using Vocabulary = Obratia.Soa.Vocabulary;

    /// <summary>
    /// Serializes as a Composition root element, with the three lists written as repeated unwrapped
    /// elements.
    /// </summary>
    [XmlRoot("Composition", Namespace = "urn:obratia.net:soa:subtitlefactory")]
    [Serializable]
    public class Composition : SubtitleFactoryAction, Vocabulary.ILicensable
    {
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
                // The early return on the same instance prevents a second notification and a
                // second handler subscription.
                if (inputs == value)
                {
                    return;
                }
                else
                {
                    inputs = value;
                    OnPropertyChanged("Inputs");
                    if (inputs != null)
                    {
                        inputs.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(InputsCollectionChanged);
                    }
                }
            }
        }
        /// <summary>
        /// Announces Inputs on every list change. Only items that appear in NewItems, which means
        /// items that are added or that replace another item, get their PropertyChanged event
        /// forwarded.
        /// </summary>
        void InputsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Inputs");
            if (e.NewItems != null)
            {
                foreach (Input item in e.NewItems)
                {
                    item.PropertyChanged += new PropertyChangedEventHandler(InputPropertyChanged);
                }
            }
        }
        /// <summary>
        /// Carries no detail about which Input property changed; listeners see only that Inputs
        /// changed.
        /// </summary>
        void InputPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Inputs");
        }

        /// <summary>
        /// Outputs and Transcoders follow the same notify-and-subscribe pattern as Inputs.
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
        /// Configuration and DibPath store whatever they are given, without any notification.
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
        /// Goes through the setters so that each empty list already has its change handler, and it
        /// leaves CloudPortPhase2Allowed untouched.
        /// </summary>
        public Composition()
        {
            Inputs = new ObservableCollection<Input>();
            Outputs = new ObservableCollection<Output>();
            Transcoders = new ObservableCollection<Transcoder>();
            Configuration = new Configuration();
        }

        #region ILicensable implementation
        /// <summary>
        /// After the base population, it sets Media only for a single FileLocation input whose
        /// Media is still null, and only when exactly one media item is available. Zero candidates
        /// or several candidates leave Media null.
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

        Obratia.Soa.Vocabulary.Feature myFeature;
        public Obratia.Soa.Vocabulary.Feature Feature
        {
            get { return myFeature; }
            set { myFeature = value; }
        }

        /// <summary>
        /// Each key is an index into Inputs. An index that is out of range throws
        /// ArgumentOutOfRangeException after the earlier entries have already been applied.
        /// </summary>
        public void UpdateDefinition(System.Collections.Generic.Dictionary<int, Reader> dicInput)
        {
            foreach (KeyValuePair<int, Reader> item in dicInput)
            {
                this.Inputs[item.Key].SetReader(item.Value);
            }
        }
        public void UpdateDefinition(System.Collections.Generic.Dictionary<int, Writer> dicOutput)
        {
            foreach (KeyValuePair<int, Writer> item in dicOutput)
            {
                this.Outputs[item.Key].SetWriter(item.Value);
            }
        }
        /// <summary>
        /// Replaces whole Transcoder objects. The Replace event puts the new object in NewItems, so
        /// it is subscribed and Transcoders is announced.
        /// </summary>
        public void UpdateDefinition(System.Collections.Generic.Dictionary<int, Transcoder> dicTranscoders)
        {
            foreach (KeyValuePair<int, Transcoder> item in dicTranscoders)
            {
                this.Transcoders[item.Key] = item.Value;
            }
        }

        /// <summary>
        /// Inputs with a reader container each become a package. Outputs become an encoding when a
        /// Subtitle Style selection supplies the width parameter on one of the three writer
        /// identifiers, and a package otherwise.
        /// </summary>
        public CloudCostAction GenerateActionCloudCost()
        {
            Obratia.Soa.Reflection.LicenseResolver oLicenseResolver = new Obratia.Soa.Reflection.LicenseResolver();
            CloudCostAction oCloudCostAction = new CloudCostAction();

            foreach (Input oInput in Inputs)
            {
                if ((oInput.Reader != null) && (oInput.Reader.Container != null))
                {
                    CloudCostPackaging oPackage = new CloudCostPackaging(oInput.Reader.Container.Name);
                    List<Obratia.Soa.Vocabulary.Feature> oInputsFeature = oLicenseResolver.ResolveLicense(oInput.Reader, typeof(Reader));

                    foreach (Obratia.Soa.Vocabulary.Feature oFeature in oInputsFeature)
                    {
                        oPackage.AddFeature(oFeature);
                    }

                    oCloudCostAction.Packages.Add(oPackage);

                }
            }

            #region Output
            Guid SubtitleWidthParam = new Guid("{B770B737-EADD-4886-87BA-BED886307C74}");
            Guid SubtitleHeightParam = new Guid("{C7D6621B-76E0-4A63-BC7C-E5C91D498216}");
            foreach (Output oOutput in Outputs)
            {
                if ((oOutput.Writer != null) && (oOutput.Writer.Container != null))
                {
                    CloudCostPackaging oPackage = new CloudCostPackaging(oOutput.Writer.Container.Name);
                    // The writer's features are resolved once and go either to the encoding or to
                    // the package, depending on the decision below.
                    List<Obratia.Soa.Vocabulary.Feature> oOutputsFeature = oLicenseResolver.ResolveLicense(oOutput.Writer, typeof(Writer));

                    bool bIsEncoding = false;
                    if (oOutput.Writer.Identifier == SubtitleFactory.MovContainerWriterIdentifier
                    || oOutput.Writer.Identifier == SubtitleFactory.DvbSubContainerIdentifier
                    || oOutput.Writer.Identifier == SubtitleFactory.DvbSubContainerWriterIdentifier)
                    {
                        // The selection name is matched case-insensitively under the current
                        // culture, and outputs without that selection fall through to packaging.
                        Obratia.Soa.Vocabulary.Selection oSelection = oOutput.Writer.Container.Selections.FirstOrDefault(S => S.Name.Equals("Subtitle Style", StringComparison.CurrentCultureIgnoreCase));
                        if (oSelection != null)
                        {
                            int Width = 0, Height = 0;
                            Obratia.Soa.Vocabulary.Parameter oSubtitleWidthParameter = oSelection.SelectedCollection.Parameters.FirstOrDefault(P => P.Identifier == SubtitleWidthParam);
                            Obratia.Soa.Vocabulary.Parameter oSubtitleHeightParameter = oSelection.SelectedCollection.Parameters.FirstOrDefault(P => P.Identifier == SubtitleHeightParam);

                            // Only the width parameter decides that this is an encoding; the
                            // height is optional and defaults to 0.
                            if (oSubtitleWidthParameter != null)
                            {
                                bIsEncoding = true;
                                // Unboxing requires Value to be an int, otherwise
                                // InvalidCastException is thrown.
                                Width = (int)oSubtitleWidthParameter.Value;
                            }

                            if (oSubtitleHeightParameter != null)
                            {
                                Height = (int)oSubtitleHeightParameter.Value;
                            }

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
    }
}
