// Stands in for the BelraRio host program.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;

namespace BelraRio.Framework
{
    /// <summary>
    /// Creates the previews of the draw tools that draw ink (those with an Element).
    /// </summary>
    [AddIn]
    public class DrawToolPreviewPresenterCreator : IPreviewPresenterCreator
    {
        public bool IsSupport(DrawTool tool)
        {
            return tool.Element != null;
        }

        public IPreviewPresenter Create(DrawTool tool, string preview)
        {
            return new DrawToolPreviewPresenter(tool, preview);
        }
    }

    /// <summary>
    /// Shows a stroke drawn with the tool's DrawingAttributes, sized to fit a toolbar button.
    /// </summary>
    public class DrawToolPreviewPresenter : IPreviewPresenter, IDisposable
    {
        #region Field

        private const double PreviewSize = 40;
        private readonly InkPresenter content;
        private bool disposed;

        #endregion

        #region Constructor

        public DrawToolPreviewPresenter(DrawTool tool, string preview)
        {
            this.Tool = tool;
            this.content = new InkPresenter();
            this.content.Width = PreviewSize;
            this.content.Height = PreviewSize;
            this.content.ToolTip = preview;
        }

        #endregion

        #region IPreviewPresenter

        public bool IsInitialized { get; private set; }

        public DrawTool Tool { get; private set; }

        public FrameworkElement Content
        {
            get { return this.content; }
        }

        public Size Size
        {
            get { return new Size(PreviewSize, PreviewSize); }
        }

        /// <summary>
        /// Draws the preview; the stand-in draws it itself rather than through the generation service.
        /// </summary>
        public void Initialize(IGenerationService service)
        {
            Update();
            this.IsInitialized = true;
        }

        /// <summary>
        /// Draws the stroke again with the tool's current settings.
        /// </summary>
        public void Update()
        {
            DrawingAttributes attributes = ((DrawingAttributes)this.Tool.Element).Clone();
            attributes.FitToCurve = true;
            StylusPointCollection points = new StylusPointCollection();
            points.Add(new StylusPoint(8, 28));
            points.Add(new StylusPoint(14, 14));
            points.Add(new StylusPoint(20, 24));
            points.Add(new StylusPoint(26, 12));
            points.Add(new StylusPoint(32, 22));
            this.content.Strokes.Clear();
            this.content.Strokes.Add(new Stroke(points, attributes));
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.content.Strokes.Clear();
                }
                this.disposed = true;
            }
        }

        #endregion
    }
}
