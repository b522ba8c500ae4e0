using libimage.Managed;

namespace Alronor.Forms
{
    /// <summary>
    /// The fields are public and can be changed after construction.
    /// </summary>
    public class ScalingArguments
    {
        public GeBitmap m_SourceBitmap;
        public int m_Width;
        public int m_Height;
        public GeBitmap.GeResizeMethod m_QualityScaling;

        /// <summary>
        /// Class to initialize preparing of arguments for Image resizing
        /// </summary>
        public ScalingArguments(GeBitmap sourceBitmap, GeBitmap.GeResizeMethod method)
        {
            m_SourceBitmap = sourceBitmap;
            // The two-argument constructor sets width and height to 0; this object does not use
            // those zeros itself, so any meaning they carry is up to the code that reads them.
            m_Width = 0;
            m_Height = 0;
            m_QualityScaling = method;
        }
        public ScalingArguments(GeBitmap sourceBitmap, int width, int height, GeBitmap.GeResizeMethod method)
        {
            m_SourceBitmap = sourceBitmap;
            m_Width = width;
            m_Height = height;
            m_QualityScaling = method;
        }    
    }

    public class ProcessImageContainer
    {
        public GeBitmap m_SourceBitmap;
        public GeBitmap m_ProcessedBitmap;
        /// <summary>
        /// The delegate receives its arguments as an untyped object, so they must match what that
        /// routine expects.
        /// </summary>
        public ProcessImageDelegate m_ProcessFunction;
        public object m_ProcessingArguments;
        public ScalingArguments m_ScalingArguments;

        /// <summary>
        /// Initializes structures for image processing via threads
        /// </summary>
        /// <param name="sourceBitmap">Source bitmap
        /// </param>
        /// <param name="processFunction">Image processing function delegate</param>
        /// <param name="processingArguments">Arguments of image processing function. Required by delegate</param>
        /// <param name="scalingArguments">Arguments for image resizing</param>
        public ProcessImageContainer(GeBitmap sourceBitmap, ProcessImageDelegate processFunction, object processingArguments, ScalingArguments scalingArguments)
        {            
            m_SourceBitmap = sourceBitmap;
            // Stays null until the processing routine runs and the result is stored here.
            m_ProcessedBitmap = null;
            m_ProcessFunction = processFunction;
            m_ProcessingArguments = processingArguments;
            // Stored as passed, with no null check.
            m_ScalingArguments = scalingArguments;
        }
    }
}
