using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace Alronor.Tests
{
    /// <summary>
    /// The main window as Main sets it up (ImaginaWorkspace.Instance, Initialise, ShowWindow on a
    /// folder of images the fixture draws), shared by every test of the "Workspace" collection,
    /// since the workspace is a single instance. The tests drive it as Main's frame loop does.
    /// As Main, the workspace is created and every call goes into it on one thread, which pumps
    /// its messages (Pump, dialogs): xunit.runner.json has xunit run all tests on the one worker
    /// thread of its MaxConcurrencySyncContext (maxParallelThreads 1, parallelAlgorithm
    /// aggressive). Needs a display (xvfb-run).
    /// </summary>
    public class WorkspaceFixture : IDisposable
    {
        public readonly ImaginaWorkspace Workspace;
        public readonly string Folder;

        public WorkspaceFixture()
        {
            Folder = Path.Combine(Path.GetTempPath(), "Alronor-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            SaveImage(Path.Combine(Folder, "a.png"), 64, 48, Color.Red);
            SaveImage(Path.Combine(Folder, "b.png"), 32, 40, Color.Blue);
            SaveImage(Path.Combine(Folder, "c.png"), 50, 20, Color.Lime);

            Workspace = ImaginaWorkspace.Instance;
            Assert.True((bool)Call("Initialise", false, false));
            Workspace.ShowWindow(Folder);
            WaitForImage();
        }

        public static void SaveImage(string fileName, int width, int height, Color colour)
        {
            using (Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                    graphics.Clear(colour);
                bitmap.Save(fileName, fileName.EndsWith(".jpg") ? ImageFormat.Jpeg : ImageFormat.Png);
            }
        }

        /// <summary>
        /// Calls a workspace method, public or not, by name.
        /// </summary>
        public object Call(string method, params object[] args)
        {
            MethodInfo info = typeof(ImaginaWorkspace).GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            Assert.NotNull(info);
            return info.Invoke(Workspace, args);
        }

        /// <summary>
        /// Reads a workspace field, public or not, by name.
        /// </summary>
        public T Field<T>(string field)
        {
            FieldInfo info = typeof(ImaginaWorkspace).GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            Assert.NotNull(info);
            return (T)info.GetValue(Workspace);
        }

        /// <summary>
        /// Main's frame loop, until the condition holds or the time runs out; returns the condition.
        /// </summary>
        public bool Pump(Func<bool> until, double seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            Assert.False(Workspace.InvokeRequired);
            while (!until() && DateTime.Now < end)
            {
                Call("UpdateTiming");
                Workspace.ProvokeRender();
                Application.DoEvents();
                // Main reports a fatal error in a message box and ends: the running test fails with it.
                Assert.Null(Field<string>("m_FatalError"));
                System.Threading.Thread.Sleep(10);
            }
            return until();
        }

        /// <summary>
        /// Pumps frames until the current image is loaded.
        /// </summary>
        public bool WaitForImage()
        {
            return Pump(() => Workspace.CurrentRendering != null &&
                              Workspace.CurrentRendering.LoadState == ImageRendering.LoadingState.Loaded &&
                              Workspace.CurrentRendering.BitmapIsValid());
        }

        [DllImport("libc")] private static extern int dup(int fd);
        [DllImport("libc")] private static extern int dup2(int oldfd, int newfd);
        [DllImport("libc")] private static extern int close(int fd);

        /// <summary>
        /// What the Win32 stand-in writes on standard error during the call; nothing is started
        /// (xdg-open and lp are not on the PATH meanwhile).
        /// </summary>
        public static string StandardError(Action call)
        {
            string file = Path.GetTempFileName(), path = Environment.GetEnvironmentVariable("PATH");
            int saved = dup(2);
            using (FileStream capture = new FileStream(file, FileMode.Create))
            {
                dup2((int)capture.SafeFileHandle.DangerousGetHandle(), 2);
                Environment.SetEnvironmentVariable("PATH", Path.GetTempPath() + "alronor-no-tools");
                try { call(); }
                finally
                {
                    Environment.SetEnvironmentVariable("PATH", path);
                    dup2(saved, 2);
                    close(saved);
                }
            }
            try { return File.ReadAllText(file); }
            finally { File.Delete(file); }
        }

        public void Dispose()
        {
            // The loader threads are stopped so the test host can exit; the window is disposed
            // without closing, so no settings are written.
            if (Workspace.ImageThumbnails != null) Workspace.ImageThumbnails.Stop();
            if (Workspace.ImageCache != null) Workspace.ImageCache.Stop();
            Workspace.Dispose();
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }

    [CollectionDefinition("Workspace")]
    public class WorkspaceCollection : ICollectionFixture<WorkspaceFixture>
    {
    }

    [Collection("Workspace")]
    public class WorkspaceTests
    {
        private readonly WorkspaceFixture m_Fixture;

        public WorkspaceTests(WorkspaceFixture fixture)
        {
            m_Fixture = fixture;
        }

        [Fact]
        public void WorkspaceShowsFolderAndLoadsItsFirstImage()
        {
            ImaginaWorkspace workspace = m_Fixture.Workspace;
            Assert.True(workspace.Visible);
            Assert.Equal(3, workspace.FileNames().Count);
            Assert.True(m_Fixture.WaitForImage());
            Assert.Equal(Path.Combine(m_Fixture.Folder, "a.png"), Path.GetFullPath(workspace.FileName()));
            Assert.Equal(64, workspace.CurrentRendering.Bitmap.Width);
            Assert.Equal(48, workspace.CurrentRendering.Bitmap.Height);
        }
    }
}
