// Stands in for the BelraRio host program.
namespace BelraRio.Framework
{
    /// <summary>
    /// The host's open document window: its verbs and its document.
    /// </summary>
    public class Workshop : IWorkshop
    {
        #region Field

        private readonly object[] services;

        #endregion

        #region Constructor

        public Workshop()
        {
            this.services = new object[]
            {
                new VerbService(
                    new VerbID("Document", "Undo"),
                    new VerbID("Document", "Do"),
                    new VerbID("Workshop", "SmartDelete"),
                    new VerbID("Workshop", "Kits"),
                    new VerbID("Slide", "BackgroundSet")),
                new DocumentManager()
            };
        }

        #endregion

        #region IWorkshop

        public T GetService<T>()
        {
            foreach (object service in this.services)
            {
                if (service is T)
                {
                    return (T)service;
                }
            }
            return default(T);
        }

        #endregion
    }

    /// <summary>
    /// The workshop's document, with its active slide.
    /// </summary>
    public class DocumentManager : IDocumentManager
    {
        public DocumentManager()
        {
            this.ActiveSlide = new ShapeSlide();
        }

        public IShapeSlide ActiveSlide { get; private set; }
    }

    /// <summary>
    /// A slide of the document.
    /// </summary>
    public class ShapeSlide : IShapeSlide
    {
    }
}
