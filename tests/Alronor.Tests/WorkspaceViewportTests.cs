using System;
using System.Drawing;
using Xunit;

namespace Alronor.Tests
{
    /// <summary>
    /// The viewport of the workspace (SetupViewport, StatusBarVisible) as the window is resized and
    /// the status bar hidden, driven through the shared workspace of WorkspaceFixture. Each test puts
    /// back what it changes. Needs a display (xvfb-run).
    /// </summary>
    [Collection("Workspace")]
    public class WorkspaceViewportTests
    {
        private readonly WorkspaceFixture m_Fixture;

        public WorkspaceViewportTests(WorkspaceFixture fixture)
        {
            m_Fixture = fixture;
        }

        private ImaginaWorkspace Workspace
        {
            get { return m_Fixture.Workspace; }
        }

        [Fact]
        public void ViewportFillsTheClientAreaBetweenRibbonAndStatusBar()
        {
            Rectangle bounds = Workspace.RenderingWindow().Bounds;
            Assert.Equal(0, bounds.Left);
            Assert.Equal(Workspace.ClientSize.Width, bounds.Width);
            Assert.Equal(Workspace.RibbonControl.Bottom, bounds.Top);
            Assert.Equal(Workspace.StatusBar.Top, bounds.Bottom);

            // Hiding the status bar gives its height to the viewport, showing it takes it back.
            Assert.True(Workspace.StatusBarVisible);
            try
            {
                Workspace.StatusBarVisible = false;
                m_Fixture.Pump(() => false, 0.5);
                Assert.False(Workspace.StatusBar.Visible);
                Assert.Equal(Workspace.ClientSize.Height, Workspace.RenderingWindow().Bounds.Bottom);
            }
            finally
            {
                Workspace.StatusBarVisible = true;
                m_Fixture.Pump(() => false, 0.5);
            }
            Assert.Equal(Workspace.StatusBar.Top, Workspace.RenderingWindow().Bounds.Bottom);
        }

        [Fact]
        public void ResizingTheWindowResizesTheViewportAndTheBestFit()
        {
            Size original = Workspace.ClientSize;
            try
            {
                Workspace.ClientSize = new Size(original.Width + 200, original.Height + 150);
                m_Fixture.Pump(() => false, 0.5);
                Rectangle bounds = Workspace.RenderingWindow().Bounds;
                Assert.Equal(Workspace.ClientSize.Width, bounds.Width);
                Assert.Equal(Workspace.StatusBar.Top, bounds.Bottom);

                // The image window follows the viewport, and the best fit follows the image window.
                ImaginaWindow window = Workspace.ImageWindow;
                Assert.True(window.Location.X + window.Size.Width <= bounds.Width);
                Assert.True(window.Location.Y + window.Size.Height <= bounds.Height);
                ImageRendering rendering = Workspace.CurrentRendering;
                float w = rendering.RotatedWidth(), h = rendering.RotatedHeight();
                float fit = Math.Min(window.ClientSize.Width / w, window.ClientSize.Height / h);
                Assert.InRange(rendering.BestFitScale(), fit * 0.97f, fit * 1.03f);
            }
            finally
            {
                Workspace.ClientSize = original;
                m_Fixture.Pump(() => false, 0.5);
            }
        }
    }
}
