/*
 * Base for the container writer's per-stream models: it keeps the owning model, through which
 * subclasses reach the shared container writer, and requires each subclass to add its own track in
 * Configure.
 */
namespace Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleRender.Model
{
    using Obratia.Dib;
    using Obratia.Soa.Facility.Transcoder.Model;
    using Obratia.Soa.Vocabulary;

    internal partial class ContainerWriterModel 
    {
        internal abstract class ContainerStreamModel : WriterStreamModel
        {
            protected ContainerWriterModel writerModel;

            public ContainerStreamModel(ContainerWriterModel writerModel, string name)
            {
                this.writerModel = writerModel;
                this.name = name;
            }

            public abstract void Configure();
        }
    }
}
