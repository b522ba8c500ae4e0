/*
 * Drives an image-effect dialog's live preview by attaching itself to an existing parent form,
 * finding its controls by type and name, and wiring their events. The caller's bitmap stays
 * untouched; a working copy (exposed or rotated when needed), a copy scaled to the preview size
 * and a processed copy are held separately, and only the copies are disposed here. After Load,
 * zoom, pan, resize and property changes go through ProcessImage to the caller's delegate and the
 * processor. Results come back through ScaleBitmap, ScaledBitmap and UpdateProcessedBitmap and are
 * drawn into the picture box. Those paths lock the bitmaps and marshal to the UI thread, and OK or
 * Cancel stop the processor before closing the form.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using libimage.Managed;

namespace Alronor.Forms
{
	public class ImageProcessingForm
	{
		private ImageProcessingParentForm m_ParentForm;
		private string m_ParentFormText;
		private ToolStrip m_ToolStrip;
		private PictureBox m_PreviewWindow;
		private PictureBox m_WaitIcon;
		private ProcessorToolbar m_ToolbarControl;
		private DevComponents.DotNetBar.Bar m_Toolbar;
		private GeBitmap m_OriginalBitmap;
		private GeBitmap m_WorkingBitmap;
		private GeBitmap m_ScaledBitmap;
		private GeBitmap m_ModifiedBitmap;
		private ImageProcessor m_Processor;
		private UpdateImageDelegate m_ProcessImage;
		private ProcessArgumentsDelegate m_ProcessArguments;
		private float m_Scale;
		private bool m_Dragging;
		private int m_DragXS;
		private int m_DragYS;
		private int m_PositionX;
		private int m_PositionY;
		private int m_PositionXS;
		private int m_PositionYS;
		private bool m_ActualSize;
		private bool m_Expose;
		private bool m_ExposeDynamically;
		private int m_BlockProperties;
		private bool m_GeneralError;
		private bool m_GeneralErrorShown;
		private bool m_LockPreviewWindow;
		private bool m_Silently;
		private bool m_Loaded;
		private bool m_Shown;
		private bool m_Resizing;
		private GeBitmap m_OKBitmap;
		private object m_OKBaseArguments;
		private BackgroundProcessImageDelegate m_OKProcessDelegate;
		private CancelProcessImageDelegate m_OKCancelDelegate;
		private ArrayList m_ZoomLevels = new ArrayList();
		private bool m_DynamicProcessing = true;
		private bool m_QualityScaling = true;
		private bool m_ProcessAfterScale = true;
		private bool m_ProcessAfterMove = true;
		private bool m_BestFit = true;
		private bool m_OKSaveToUndo = true;

		private static ColourManagement m_ColourManagement = new ColourManagement();
		private delegate bool UpdatePreviewWindowDelegate(GeBitmap bitmap, int x, int y, bool newPreviewBitmap);
		private delegate void ValidateCoordinatesDelegate();
		
		public ImageProcessingForm(ImageProcessingParentForm parentForm, bool silently, GeBitmap bitmap, UpdateImageDelegate processImage, ProcessArgumentsDelegate processArguments, bool actualSize, bool expose, bool exposeDynamically, bool dynamicProcessing, int orientation)
		{			
			ImageManipulation.StartWorking();
			
			m_ParentForm = parentForm;
			m_ParentFormText = parentForm.Text;
			
			m_ProcessImage = processImage;
			m_ProcessArguments = processArguments;
			m_ActualSize = actualSize;
			m_Expose = expose;
			m_ExposeDynamically = exposeDynamically;
			m_DynamicProcessing = dynamicProcessing;
			m_OriginalBitmap = bitmap;
			m_BestFit = !m_ActualSize;
			m_Silently = silently;						
			
			m_ToolbarControl = new ProcessorToolbar();
			m_ToolbarControl.Name = "m_ToolBarControl";
			parentForm.Controls.Add(m_ToolbarControl);					
			
			m_Toolbar = m_ToolbarControl.Toolbar();
			
			// Panning and rescaling only trigger a new processing pass when the caller asked for
			// dynamic processing; ProcessAfterScale and ProcessAfterMove can change this later.
			m_ProcessAfterScale = m_ProcessAfterMove = m_DynamicProcessing;
			
			//apply exposure early (when not dynamic) to make scaling faster
			if(orientation != 0 || m_Expose && !m_ExposeDynamically)
			{
				// The work is done on a copy so that the caller's bitmap keeps its state.
				// Orientation 1 rotates clockwise, 2 flips and mirrors (a half turn) and 3 rotates
				// anticlockwise. Any other non-zero value yields an unrotated copy.
				m_WorkingBitmap = new GeBitmap(m_OriginalBitmap);
				
				if(!m_WorkingBitmap.IsValid)
				{
					GeneralError();
				}
				else
				{
					if(m_Expose && !m_ExposeDynamically)
					{					
						ImageTexture.ExposeBitmap(m_WorkingBitmap, true, true, true);
						// Clearing the flag stops ShowProcessedBitmap from exposing a bitmap that
						// has already been exposed here.
						m_Expose = false;
					}
				
					switch (orientation)
					{
						case 1:					
							m_WorkingBitmap.RotateClockwise();
							break;
						case 2:					
							m_WorkingBitmap.Flip();					
							m_WorkingBitmap.Mirror();
							break;
						case 3:					
							m_WorkingBitmap.RotateAntiClockwise();
							break;
					}
				}
			}
			else
			{
				// With no copy the working and original fields share one object, so Closing and
				// FinalProcess dispose the working bitmap only when it differs from the original.
				m_WorkingBitmap = m_OriginalBitmap;
			}
			
			parentForm.MaximizeBox = true;
			parentForm.ControlBox = true;
			
			// Actual-size previews are point sampled; fitted previews use bicubic filtering
			// through QualityScaling.
			if(actualSize)
			{			
				m_QualityScaling = false;
			}
			else
			{
				m_QualityScaling = true;
			}
			
			// This must run before the toolbar and wait-icon code below, because it fills
			// m_ToolStrip, m_PreviewWindow and m_WaitIcon. The form must contain a control named
			// m_DestinationPreview, since m_PreviewWindow is dereferenced further down.
			IterateControls(parentForm.Controls, parentForm);
			
			if(m_ToolStrip != null)
			{
				// The foreach casts every strip item to ToolStripButton, so the strip may hold
				// only buttons. The same handlers are wired on this strip and on the bar below,
				// and zoom buttons are disabled in actual-size mode.
				foreach(ToolStripButton item in m_ToolStrip.Items)
				{				
					if(item.Name == "m_ZoomIn")
					{
						item.Click += new EventHandler(MenuViewZoomIn);
						item.Enabled = !m_ActualSize;
					}
					
					if(item.Name == "m_ZoomOut")
					{
						item.Click += new EventHandler(MenuViewZoomOut);
						item.Enabled = !m_ActualSize;
					}
					
					if(item.Name == "m_Original")
					{
						item.MouseUp += new MouseEventHandler(CompareButtonMouseUp);
						item.MouseDown += new MouseEventHandler(CompareButtonMouseDown);
					}	
					
					if(item.Name == "m_ButtonActualSize")
					{				
						item.Click += new EventHandler(MenuViewActualSize);
						item.Enabled = !m_ActualSize;
					}					
					
					if(item.Name == "m_ButtonBestFit")
					{				
						item.Click += new EventHandler(MenuViewBestFit);
						item.Enabled = !m_ActualSize;
					}
				}
			}
			
			foreach(ButtonItem item in m_Toolbar.Items)
			{				
				if(item.Name == "m_ZoomIn")
				{
					item.Click += new EventHandler(MenuViewZoomIn);
					item.Enabled = !m_ActualSize;
				}
				
				if(item.Name == "m_ZoomOut")
				{
					item.Click += new EventHandler(MenuViewZoomOut);
					item.Enabled = !m_ActualSize;
				}
				
				if(item.Name == "m_Original")
				{
					item.MouseUp += new MouseEventHandler(CompareButtonMouseUp);
					item.MouseDown += new MouseEventHandler(CompareButtonMouseDown);
				}	
				
				if(item.Name == "m_ButtonActualSize")
				{				
					item.Click += new EventHandler(MenuViewActualSize);
					item.Enabled = !m_ActualSize;
				}					
				
				if(item.Name == "m_ButtonBestFit")
				{				
					item.Click += new EventHandler(MenuViewBestFit);
					item.Enabled = !m_ActualSize;
				}
			}
					
			// The icon is shifted by 16 and 20 pixels, shrunk to 16 by 11 and hidden until
			// processing shows it.
			if(m_WaitIcon != null)
			{				
				Point position = m_WaitIcon.Location;
				
				position.X += 16;
				position.Y += 20;
				
				m_WaitIcon.Location = position;
				m_WaitIcon.Size = new Size(16, 11);
				
				m_WaitIcon.Visible = false;
			}			

			// The designed size becomes the minimum, so the dialog can only grow from its layout.
			m_ParentForm.MinimumSize = m_ParentForm.Size;
			m_ParentForm.KeyPreview = true;
			m_ParentForm.KeyDown += new KeyEventHandler(KeyDown);
			m_ParentForm.Closing += new System.ComponentModel.CancelEventHandler(Closing);
			m_ParentForm.MouseWheel += new MouseEventHandler(MouseWheel);			
			
			m_PreviewWindow.Visible = false;
			// The preview holds a 32-bit ARGB bitmap matching the client area. Later drawing
			// either writes into it or replaces it with one of the new client size.
			m_PreviewWindow.Image = new Bitmap(m_PreviewWindow.ClientSize.Width, m_PreviewWindow.ClientSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			if(m_PreviewWindow.Image == null)
			{
				GeneralError();
			}
			
			m_ParentForm.m_ProcessingForm = this;
			
			// In silent mode none of these handlers are attached, so Load never creates a
			// processor and ProcessImage returns true without doing any work.
			if(!m_Silently)
			{
				m_ParentForm.ResizeBegin += new System.EventHandler(ProcessingForm_SizeBegin);
				m_ParentForm.ResizeEnd += new System.EventHandler(ProcessingForm_SizeEnd);
				m_ParentForm.SizeChanged += new System.EventHandler(ProcessingForm_SizeChanged);
				
				m_ParentForm.Load += new EventHandler(ProcessingForm_Load);
				m_ParentForm.Shown += new EventHandler(ProcessingForm_Shown);
			}

			ImageManipulation.FinishWorking();			
		}
		
		/// <summary>
		/// Recurses into toolbar, group box, group panel and panel containers. Only the remaining
		/// leaf controls get value-change hooks or are matched by name. A container's own name is
		/// never checked. Each numeric, slider and checkbox change reaches UpdateProperties, which
		/// reprocesses unless properties are blocked.
		/// </summary>
		public void IterateControls(Control.ControlCollection controlCollection, Control parent)
		{
			foreach(Control control in controlCollection)
			{
				if(control is ProcessorToolbar)
				{
					ProcessorToolbar toolbar = control as ProcessorToolbar;
					IterateControls(toolbar.Controls, control);
				}
				else
				if(control is GroupBox)
				{
					GroupBox groupBox = control as GroupBox;
					IterateControls(groupBox.Controls, control);
				}
				else
				if(control is DevComponents.DotNetBar.Controls.GroupPanel)
				{
					DevComponents.DotNetBar.Controls.GroupPanel groupPanel = control as DevComponents.DotNetBar.Controls.GroupPanel;
					IterateControls(groupPanel.Controls, control);
				}
				else
				if(control is DevComponents.DotNetBar.PanelEx)
				{
					PanelEx panelEx = control as PanelEx;
					IterateControls(panelEx.Controls, control); 
				}
				else
				{						
					if(control is NumericUpDown)
					{
						NumericUpDown numeric = control as NumericUpDown;
						numeric.Validating += new System.ComponentModel.CancelEventHandler(UpdateProperties);
						numeric.ValueChanged += new EventHandler(UpdateProperties);
					}
					
					if(control is Slider)
					{
						Slider slider = control as Slider;
						slider.Validating += new System.ComponentModel.CancelEventHandler(UpdateProperties);
						slider.ValueChanged += new EventHandler(UpdateProperties);
					}
				
					if(control is CheckBoxX)
					{
						CheckBoxX checkBox = control as CheckBoxX;
						checkBox.CheckedChanged += new EventHandler(UpdateProperties);
					}

					if(control.Name == "m_DestinationPreview")
					{
						m_PreviewWindow = control as PictureBox;
						m_PreviewWindow.MouseUp += new MouseEventHandler(PreviewMouseUp);
						m_PreviewWindow.MouseMove += new MouseEventHandler(PreviewMouseMove);
						m_PreviewWindow.MouseLeave += new EventHandler(PreviewMouseLeave);
						m_PreviewWindow.MouseDown += new MouseEventHandler(PreviewMouseDown);
						m_PreviewWindow.SizeChanged += new EventHandler(DoUpdateToolbarArea);
					}

					if(control.Name == "m_OK")
					{
						// If the control is not a Button it is assumed to be a ButtonX; the
						// as-cast yields null for any other type.
						if(control is Button)
						{
							Button button = control as Button;						
							m_ParentForm.AcceptButton = button;
						}
						else
						{
							ButtonX buttonX = control as ButtonX;							
							m_ParentForm.AcceptButton = buttonX;
						}
					}

					if(control.Name == "m_Cancel")
					{
						if(control is Button)
						{
							Button button = control as Button;
							m_ParentForm.CancelButton = button;
							button.Click += new EventHandler(CancelClick);
						}
						else
						{
							ButtonX buttonX = control as ButtonX;
							m_ParentForm.CancelButton = buttonX;
							buttonX.Click += new EventHandler(CancelClick);
						}
					}				
				
					if(control.Name == "m_What")
					{
						LinkLabel what = control as LinkLabel;
						what.Click += new EventHandler(WhatClick);
					}

					if(control.Name == "m_How")
					{
						LinkLabel how = control as LinkLabel;
						how.Click += new EventHandler(HowClick);
					}

					if(control.Name == "m_ToolStrip")
					{
						m_ToolStrip = control as ToolStrip;						
					}
					
					if(control.Name == "m_WaitIcon")
					{
						m_WaitIcon = control as PictureBox;
					}
				}
			}
		}

		/// <summary>
		/// Stays 0 in best-fit mode until the first scaled bitmap arrives and ScaledBitmap derives
		/// the real ratio.
		/// </summary>
		public float Scale()
		{
			return m_Scale;
		}
		
		/// <summary>
		/// In actual-size mode the view is centred. For example, a 2000-pixel-wide bitmap in a
		/// 400-pixel window gives PositionX 1000 - 200 = 800. Otherwise FitBitmap fills in the
		/// target width and height, and the scale is set later from the scaled result.
		/// </summary>
		public void InitialScale()
		{
			if(m_ActualSize)
			{
				m_Scale = 1.0f;
				if(m_WorkingBitmap != null)
				{				
					m_PositionX = (m_WorkingBitmap.Width >> 1) - (m_PreviewWindow.ClientSize.Width >> 1);
					m_PositionY = (m_WorkingBitmap.Height >> 1) - (m_PreviewWindow.ClientSize.Height >> 1);
					
					ScalingArguments scalingArguments = new ScalingArguments(m_WorkingBitmap, ScaledWidth(), ScaledHeight(), QualityScaling());
										
					ProcessImage(scalingArguments, true);
				}
			}
			else
			{
				m_Scale = 0.0f;
				
				ScalingArguments scalingArguments = new ScalingArguments(m_WorkingBitmap, QualityScaling());
				
				ImageManipulation.FitBitmap(m_PreviewWindow, m_WorkingBitmap, ref scalingArguments.m_Width, ref scalingArguments.m_Height);
				
				ProcessImage(scalingArguments, true);
			}
		}

		private void ProcessingForm_SizeBegin(object sender, System.EventArgs e)
		{
			m_Resizing = true;
		}
		
		private void ProcessingForm_SizeEnd(object sender, System.EventArgs e)
		{
			m_Resizing = false;
						
			ProcessingForm_SizeChanged(sender, e);
		}
		
		private void ProcessingForm_SizeChanged(object sender, System.EventArgs e)
		{
			// Skipped while the user drags the border, so only the final size is processed after
			// ResizeEnd. Maximising raises SizeChanged with no ResizeBegin and so is handled at
			// once. The size comparison avoids reprocessing when the preview already matches, and
			// m_Loaded ignores changes made during Load.
			if(!m_Resizing && m_Loaded && m_PreviewWindow.Image.Size != m_PreviewWindow.ClientSize)
			{
				if(m_BestFit)
				{
					ScalingArguments scalingArguments = new ScalingArguments(m_WorkingBitmap, QualityScaling());
					
					ImageManipulation.FitBitmap(m_PreviewWindow, m_WorkingBitmap, ref scalingArguments.m_Width, ref scalingArguments.m_Height);
					ProcessImage(scalingArguments, true);
				}
				else
				{
					ScalingArguments scalingArguments = new ScalingArguments(m_WorkingBitmap, ScaledWidth(), ScaledHeight(), QualityScaling());
					ProcessImage(scalingArguments, true);
				}
			}
		}		
		
		private void ProcessingForm_Load(object sender, EventArgs e)
		{			
			bool useForm = true;
			
			if(useForm)
			{
				Screen screen = Screen.FromControl(ImaginaWorkspace.Instance);
				float imageAspect = m_OriginalBitmap != null ? (float)m_OriginalBitmap.Width / (float)m_OriginalBitmap.Height : 1.0f;
				
				int height, width;
				int widthDelta, heightDelta;
				
				// The target keeps the same margin on both axes. For example, a 1920 by 1040
				// working area gives height 988 and width 1920 - 52 = 1868.
				height = (int)(screen.WorkingArea.Height * 0.95f);
				width = screen.WorkingArea.Width - (screen.WorkingArea.Height - height);
				
				widthDelta = width - m_ParentForm.Size.Width;
				heightDelta = height - m_ParentForm.Size.Height;
				
				// Limits widening to what the image's aspect needs. For example, a 400 by 300
				// preview growing 400 pixels in height to 700 with aspect 1.5 may reach 1050 wide,
				// so widthDelta becomes 650.
				if (m_PreviewWindow.ClientSize.Width + widthDelta > ((m_PreviewWindow.ClientSize.Height + heightDelta) * imageAspect))
				{
					widthDelta = (int)((m_PreviewWindow.ClientSize.Height + heightDelta) * imageAspect) - m_PreviewWindow.ClientSize.Width;
				}
				
				//limit growth based on size of image:
				if(m_ActualSize)
				{
					widthDelta = Math.Min(widthDelta, 100);
					heightDelta = Math.Min(heightDelta, 100);
				}
				else
				{
					widthDelta = Math.Min(widthDelta, 250);
					heightDelta = Math.Min(heightDelta, 250);
				}

				// The form is enlarged only when both deltas are positive. The subtraction binds
				// tighter than the shift, so the form is centred as (area - size) / 2 plus the
				// area origin.
				if(widthDelta > 0 && heightDelta > 0)
				{
					m_ParentForm.StartPosition = FormStartPosition.Manual;
					m_ParentForm.Size = new Size(m_ParentForm.Size.Width + widthDelta, m_ParentForm.Size.Height + heightDelta);			
					m_ParentForm.Location = new Point((screen.WorkingArea.Width - m_ParentForm.Size.Width >> 1) + screen.WorkingArea.Left, (screen.WorkingArea.Height - m_ParentForm.Size.Height >> 1) + screen.WorkingArea.Top);
				}
			}

			DoUpdateToolbarArea(sender, e);
			
			m_PreviewWindow.Visible = true;

			if(!m_Silently)
			{
				m_Processor = new ImageProcessor(this, m_ProcessArguments == null, m_WaitIcon);
				
				// The base zoom steps run from 1/16 up to 1. ScaledBitmap appends doublings when a
				// fitted scale exceeds the last step.
				m_ZoomLevels.Add(1.0f / 16.0f);
				m_ZoomLevels.Add(1.0f / 8.0f);
				m_ZoomLevels.Add(1.0f / 4.0f);
				m_ZoomLevels.Add(1.0f / 2.0f);				
				m_ZoomLevels.Add(1.0f);
				
				InitialScale();
			}
			
			// Set last so that size changes raised during Load do not start processing.
			m_Loaded = true;
		}

		private void ProcessingForm_Shown(object sender, EventArgs e)
		{
			m_Shown = true;
			// The error message is delayed until the form is visible, so that errors flagged
			// during construction or Load are reported over a shown window.
			ShowGeneralError();
		}  
		
		public int ScaledWidth()
		{
			// Rounds up, so for example 1000 pixels at scale 0.3333 gives 334, never less than the
			// exact size.
			return (int)Math.Ceiling(m_WorkingBitmap.Width * m_Scale);
		}
		
		public int ScaledHeight()
		{
			return (int)Math.Ceiling(m_WorkingBitmap.Height * m_Scale);
		}
		
		private int ScaledX()
		{
			// Converts the pan origin from working-bitmap pixels to scaled pixels, rounding down
			// and clamping at zero.
			return Math.Max(0, (int)Math.Floor(m_PositionX * m_Scale));
		}

		private int ScaledY()
		{
			return Math.Max(0, (int)Math.Floor(m_PositionY * m_Scale));
		}

		private void KeyDown(object sender, KeyEventArgs e)
		{
		}

		private void MouseWheel(object sender, MouseEventArgs e)
		{
		}
		
		/// <summary>
		/// Only the bitmaps this class created are disposed; the original is merely dropped because
		/// it belongs to the caller. The preview's image is disposed and fields are cleared before
		/// the workspace garbage collection runs.
		/// </summary>
		private void Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{				
			if(m_ModifiedBitmap != null)
			{
				m_ModifiedBitmap.Dispose();
				m_ModifiedBitmap = null;
			}
			
			if(m_ScaledBitmap != null)
			{
				m_ScaledBitmap.Dispose();
				m_ScaledBitmap = null;
			}
			
			if(m_WorkingBitmap != null && m_WorkingBitmap != m_OriginalBitmap)
			{
				m_WorkingBitmap.Dispose();
			}
			
			m_WorkingBitmap = null;
			m_OriginalBitmap = null;
			
			if(m_PreviewWindow != null)
			{						
				if(m_PreviewWindow.Image != null)
				{
					m_PreviewWindow.Image.Dispose();
					m_PreviewWindow.Image = null;
				}

				m_PreviewWindow = null;
			}
			
			m_WaitIcon = null;
			m_ToolStrip = null;
			
			m_ProcessImage = null;
			m_ProcessArguments = null;
			
			ImaginaWorkspace.GarbageCollect(true);
		}
		
#region Processing
    	/// <summary>
    	/// A nesting counter, so each BlockProperties call needs a matching UnblockProperties.
    	/// While the counter is positive, control changes do not start processing.
    	/// </summary>
    	public void BlockProperties()
    	{
    		m_BlockProperties++;
    	}
    	
    	public void UnblockProperties()
    	{
    		m_BlockProperties--;
    	}
    	
    	public bool PropertiesBlocked()
    	{
    		return m_BlockProperties > 0;
    	}

		public void UpdatePreview()
		{
			// Requests a non-forced pass with no new scaling arguments.
			UpdateProperties(null, new EventArgs());
		}
    	
    	private void UpdateProperties(object sender, System.EventArgs e)
    	{    		    	
    		if(!PropertiesBlocked())
    		{    		
				ProcessImage(null, false);
			}
		}

    	private void UpdateProperties(object sender, System.ComponentModel.CancelEventArgs e)
    	{    		    	
    		// Lets Validating events share the same blocked check and processing path as value
    		// changes.
    		UpdateProperties(sender, (EventArgs)e);
		}
#endregion

#region OK/Cancel(Progressive)
    	public void OKClick(object baseArguments, BackgroundProcessImageDelegate processDelegate, CancelProcessImageDelegate cancelDelegate)
    	{
    		OKClick(baseArguments, processDelegate, cancelDelegate, true);
    	}

    	/// <summary>
    	/// Setting DialogResult to None keeps the modal form open until FinalProcess sets OK. The
    	/// original bitmap is captured before cleanup. Nulling m_Processor makes any later
    	/// ProcessImage call a no-op, and FinalProcess runs after the processor stops or at once if
    	/// none exists.
    	/// </summary>
    	public void OKClick(object baseArguments, BackgroundProcessImageDelegate processDelegate, CancelProcessImageDelegate cancelDelegate, bool saveToUndo)
    	{
			m_ParentForm.Cursor = Cursors.WaitCursor;
			m_ParentForm.Enabled = false;
			m_ParentForm.DialogResult = DialogResult.None;
			
			m_OKBitmap = OriginalBitmap();
			m_OKBaseArguments = baseArguments;
			
			m_OKProcessDelegate = processDelegate;
			m_OKCancelDelegate = cancelDelegate;
			
			m_OKSaveToUndo = saveToUndo;
			
			if(m_Processor != null)
			{
				m_Processor.Stop(new ProcessExitDelegate(FinalProcess));
				m_Processor = null;
			}
			else
			{
				FinalProcess();
			}
		}
		
		private void FinalProcess()
		{
			// A stop callback may arrive on another thread, so the rest is re-entered on the
			// form's thread through Invoke.
			if(m_ParentForm.InvokeRequired)
			{
				m_ParentForm.Invoke(new ProcessExitDelegate(FinalProcess));
				return;
			}
		
			// The preview-sized bitmaps are freed before the full-size pass starts, leaving more
			// memory for it.
			if(m_ModifiedBitmap != null)
			{
				m_ModifiedBitmap.Dispose();
				m_ModifiedBitmap = null;
			}
			
			if(m_ScaledBitmap != null)
			{
				m_ScaledBitmap.Dispose();
				m_ScaledBitmap = null;
			}

			if(m_WorkingBitmap != null && m_WorkingBitmap != m_OriginalBitmap)
			{
				m_WorkingBitmap.Dispose();
				m_WorkingBitmap = null;
			}			
			
			if(m_OKProcessDelegate != null)
			{
				// Runs the full operation on the original bitmap in a second modal form before
				// this dialog closes with OK.
				Form processingForm = new ImageProcessing(m_ParentForm.Text, m_OKBitmap, m_OKBaseArguments, m_OKProcessDelegate, m_OKCancelDelegate, m_OKSaveToUndo, true, true, "", "");
				processingForm.ShowDialog(m_ParentForm);
			}

			m_OKBitmap = null;
			m_OKBaseArguments = null;

			m_ParentForm.DialogResult = DialogResult.OK;
			m_ParentForm.Close();
		}

		private void CancelClick(object sender, EventArgs e)
		{
			m_ParentForm.Cursor = Cursors.WaitCursor;
			m_ParentForm.Enabled = false;
			m_ParentForm.DialogResult = DialogResult.None;
			
			if(m_Processor != null)
			{
				m_Processor.Stop(new ProcessExitDelegate(FinalCancel));
				m_Processor = null;
			}
			else
			{
				FinalCancel();
			}
		}

		private void FinalCancel()
		{	
			if(m_ParentForm.InvokeRequired)
			{
				m_ParentForm.Invoke(new ProcessExitDelegate(FinalCancel));
				return;
			}
		
			m_ParentForm.DialogResult = DialogResult.Cancel;
			m_ParentForm.Close();
		}		
#endregion		

#region Help
		private string WhatWebSite()
		{
			// The page name is the form title with spaces, slashes and ampersands removed; for
			// example, "Red / Green & Blue" becomes "RedGreenBlue".
			string site = m_ParentFormText;
			site = site.Replace(" ", "");
			site = site.Replace("/", "");
			site = site.Replace("&", "");
			return "www.help-site.example/LiveHelp/What/" + site + ".html";
		}

		private string HowWebSite()
		{
			string site = m_ParentFormText;
			site = site.Replace(" ", "");
			site = site.Replace("/", "");
			site = site.Replace("&", "");
			return "www.help-site.example/LiveHelp/How/" + site + ".html";
		}

		private void WhatClick(object sender, EventArgs e)
		{			
			string site = m_ParentFormText;
			site = site.Replace(" ", "");
			site = site.Replace("/", "");
			site = site.Replace("&", "");

			ImaginaWorkspace.WebSite(@"LiveHelp/What/" + site + ".html");
		}
		
		private void HowClick(object sender, EventArgs e)
		{
			string site = m_ParentFormText;
			site = site.Replace(" ", "");
			site = site.Replace("/", "");
			site = site.Replace("&", "");

			ImaginaWorkspace.WebSite(@"LiveHelp/How/" + site + ".html");
		}
#endregion

#region Preview Window		
		/// <summary>
		/// Releasing the compare button redraws the processed result in the existing preview bitmap
		/// and unlocks the window.
		/// </summary>
		private void CompareButtonMouseUp(object sender, MouseEventArgs e)
		{
			ShowProcessedBitmap(false);
			m_LockPreviewWindow = false;
		}

		private void CompareButtonMouseDown(object sender, MouseEventArgs e)
		{
			// The lock stops processing results from overwriting the unprocessed view while the
			// button is held.
			m_LockPreviewWindow = true;
			ShowOriginalBitmap();
		}

		public GeBitmap OriginalBitmap()
		{
			return m_OriginalBitmap;
		}

		public GeBitmap ScaledBitmap()
		{
			if(m_ScaledBitmap == null || !m_ScaledBitmap.IsValid)
			{
				return null;
			}
			
			return m_ScaledBitmap;
		}

		/// <summary>
		/// Draws the scaled, unprocessed bitmap at the current pan into the existing preview image.
		/// It takes the scaled bitmap's lock and then the preview's lock, the same order used in
		/// UpdatePreviewWindow. Monitor colour correction applies only when that preference is
		/// non-zero.
		/// </summary>
		public void ShowOriginalBitmap()
		{
			if(m_ScaledBitmap != null)
			{				
				lock(m_ScaledBitmap)
				{
					if(m_ScaledBitmap.IsValid)
					{
						lock(m_PreviewWindow)
						{
							Bitmap preview = m_PreviewWindow.Image as Bitmap;
							
							if(m_ScaledBitmap.Preview(ScaledX(), ScaledY(), preview.Width, preview.Height, preview, 0, 0) != null)
							{
								// Tweak the colours according to the current options for the monitor's profile
								if(ImaginaWorkspace.Instance.PersistentState().m_Preferences.m_ColourManagement != 0)
									m_ColourManagement.BitmapToMonitorProfile(ImaginaWorkspace.Instance.PersistentState().ColourManagementOptions(), m_PreviewWindow.Handle, preview, m_OriginalBitmap.EXIFProperties().ColourSpace());
	
								m_PreviewWindow.Refresh();
							}
						}
					}
				}
			}			
		}
		
		/// <summary>
		/// Returns false only when a copy or the drawing fails. The processed bitmap's lock is held
		/// throughout, so UpdateProcessedBitmap cannot swap and dispose it mid-draw.
		/// </summary>
		public bool ShowProcessedBitmap(bool newPreviewBitmap)
		{
			bool success = true;

			if(m_ModifiedBitmap != null)
			{
				lock(m_ModifiedBitmap)
				{
					if(m_ModifiedBitmap.IsValid)
					{
						GeBitmap bitmap = m_ModifiedBitmap;					
						
						float exposurePoint = bitmap.ExposurePoint;
						float exposureRange = bitmap.ExposureRange;
						bool newBitmap = false;
						
						if(bitmap.IsHighDynamicRange)
						{
							if(m_Expose)
							{
								bitmap = new GeBitmap(m_ModifiedBitmap);
								newBitmap = true;
								if(!bitmap.IsValid)
								{
									GeneralError();
									success = false;
								}
								else
								{
									ImageTexture.ExposeBitmap(bitmap, true, true, true);
								}
							}
							else
							{
								bitmap.ExposurePoint = 0.5f;
								bitmap.ExposureRange = 1.0f;
							}
						}
						
						if(bitmap.IsValid && !UpdatePreviewWindow(bitmap, ScaledX(), ScaledY(), newPreviewBitmap))
						{
							success = false;
						}
												
						bitmap.ExposurePoint = exposurePoint;
						bitmap.ExposureRange = exposureRange;

						if(newBitmap)
						{
							bitmap.Dispose();
						}
					}
				}
			}
		
			return success;
		}
		
		/// <summary>
		/// Invoke reruns this method on the UI thread. A new preview bitmap is sized to the current
		/// client area, so resizes take effect, and it replaces the old image, which is disposed.
		/// Without a new bitmap the drawing goes into the existing image, and Refresh makes it
		/// visible.
		/// </summary>
		private bool UpdatePreviewWindow(GeBitmap bitmap, int x, int y, bool newPreviewBitmap)
		{
			bool success = true;
		
			if(m_PreviewWindow != null)
			{
				if(m_PreviewWindow.InvokeRequired)
				{
					m_PreviewWindow.Invoke(new UpdatePreviewWindowDelegate(UpdatePreviewWindow), bitmap, x, y, newPreviewBitmap);
				}
				else
				{
					Bitmap preview = null;
					
					if(newPreviewBitmap)
					{					
						preview = new Bitmap(m_PreviewWindow.ClientSize.Width, m_PreviewWindow.ClientSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
					}
					else
					{
						preview = m_PreviewWindow.Image as Bitmap;
					}
					
					lock(m_PreviewWindow)
					{
						if(bitmap.Preview(x, y, preview.Width, preview.Height, preview, 0, 0) == null)
						{
							GeneralError();
							success = false;
							if(newPreviewBitmap)
							{
								preview.Dispose();
							}
						}
						else
						{                     			
                     		// Tweak the colours according to the current options for the monitor's profile
                     		if(ImaginaWorkspace.Instance.PersistentState().m_Preferences.m_ColourManagement != 0)
                     			m_ColourManagement.BitmapToMonitorProfile(ImaginaWorkspace.Instance.PersistentState().ColourManagementOptions(), m_PreviewWindow.Handle, preview, m_OriginalBitmap.EXIFProperties().ColourSpace());
                     		
							if(newPreviewBitmap)
							{
								Image oldPreview = m_PreviewWindow.Image;
								m_PreviewWindow.Image = preview;
								if(oldPreview != null && oldPreview != preview)
								{
									oldPreview.Dispose();
								}
							}
							else
							{
								m_PreviewWindow.Refresh();
							}
						}
					}			
				}
			}
			
			return success;
		}

		public bool ProcessImage(ScalingArguments scalingArguments, bool force)
		{
			// Returns true without work when there is no delegate or no processor, as in silent
			// mode or after OK or Cancel. Otherwise it returns the delegate's result; null scaling
			// arguments mean no new scale is requested.
			return m_ProcessImage == null || m_Processor == null || m_ProcessImage(m_Processor, scalingArguments, force);
		}
		
		/// <summary>
		/// The field is swapped under the old bitmap's lock so that a draw holding it finishes
		/// first, and the old bitmap is disposed afterwards unless the same object was passed in.
		/// While comparing or dragging, the result is stored but not drawn.
		/// </summary>
		public bool UpdateProcessedBitmap(GeBitmap bitmap)
		{
			if(m_ModifiedBitmap != null)
			{
				GeBitmap deleteModifiedBitmap = m_ModifiedBitmap;
			
				lock(m_ModifiedBitmap)
				{
					m_ModifiedBitmap = bitmap;
				}
				
				if(deleteModifiedBitmap != bitmap)
				{
					deleteModifiedBitmap.Dispose();
				}
			}
			else
			{
				m_ModifiedBitmap = bitmap;
			}
			
			if(m_LockPreviewWindow)
			{
				return true;
			}
			
			return ShowProcessedBitmap(true);
		}

		private void PreviewMouseDown(object sender, MouseEventArgs e)
		{
			if(m_WorkingBitmap != null)
			{
				// Dragging starts only when the scaled image exceeds the window by more than one
				// pixel, which tolerates the rounding up in ScaledWidth and ScaledHeight.
				if(ScaledWidth() > m_PreviewWindow.ClientSize.Width + 1 || ScaledHeight() > m_PreviewWindow.ClientSize.Height + 1)
				{
					m_Dragging = true;
					m_LockPreviewWindow = true;

					m_DragXS = e.X;
					m_DragYS = e.Y;
					
					m_PositionXS = m_PositionX;
					m_PositionYS = m_PositionY;
				}
			}
		}

		private void PreviewMouseMove(object sender, MouseEventArgs e)
		{
			if(m_Dragging && m_WorkingBitmap != null)
			{
				// Mouse movement is converted to working-bitmap pixels. For example, at scale 0.5
				// dragging 10 pixels left moves the origin 20 pixels right.
				m_PositionX = (int)((m_DragXS - e.X) / m_Scale) + m_PositionXS;
				m_PositionY = (int)((m_DragYS - e.Y) / m_Scale) + m_PositionYS;
				
				ValidateCoordinates();
				
				// Panning redraws the existing processed bitmap without reprocessing;
				// PreviewMouseUp starts the next pass.
				ShowProcessedBitmap(false);
			}
		}
		
		private void MenuViewZoomIn(object sender, EventArgs e)
		{
			if(!m_ActualSize)
			{
				int index = FindZoomLevel(m_Scale);
				ChangeZoom(ZoomLevel(index + 1));
				m_BestFit = false;
			}
		}
		
		private void MenuViewZoomOut(object sender, EventArgs e)
		{
			if(!m_ActualSize)
			{
				// Moves one step from the level found for the current scale. For example, a fitted
				// scale of 0.3 matches index 3 (0.5), so zooming out gives 0.25.
				int index = FindZoomLevel(m_Scale);
				ChangeZoom(ZoomLevel(index - 1));
				m_BestFit = false;
			}
		}
					
		private void MenuViewActualSize(object sender, EventArgs e)
		{			
			ChangeZoom(1.0f);
			m_BestFit = false;
		}
		
		private void MenuViewBestFit(object sender, EventArgs e)
		{
			int width = 0;
			int height = 0;
			
			// FitBitmap is given zero sizes to fill, and the fitted width over the working width
			// becomes the new scale.
			ImageManipulation.FitBitmap(m_PreviewWindow, m_WorkingBitmap, ref width, ref height);
			
			ChangeZoom((float)width / (float)m_WorkingBitmap.Width);

			m_BestFit = true;
		}	
				
		/// <summary>
		/// Returns the first level within 0.01 of the scale or above it, and the last index when
		/// the scale is above every level.
		/// </summary>
		private int FindZoomLevel(float scale)
		{
			int index = 0;
		
			foreach(float zoom in m_ZoomLevels)
			{
				if(Math.Abs(scale - zoom) < 0.01f)
				{
					return index;
				}
				
				if(scale < zoom)
				{
					return index;
				}
				
				index++;
			}
			
			return m_ZoomLevels.Count - 1;
		}
		
		private float ZoomLevel(int index)
		{
			if(index < 0)
			{
				index = 0;
			}
			
			if(index >= m_ZoomLevels.Count)
			{
				index = m_ZoomLevels.Count - 1;
			}
					
			return (float)m_ZoomLevels[index];
		}
		
		public void ChangeZoom(float scale)
		{
			ChangeZoom(scale, false);
		}
		
		public void ChangeZoom(float scale, bool force)
		{
			if(scale != m_Scale || force)
			{
				// Keeps the window's centre fixed across the zoom. For example, origin 0, a
				// 400-pixel window and scale 0.5 to 1 give middle 400, factor 0.5 and delta 200,
				// so the new origin is 200. The force flag recentres even when the scale is
				// unchanged.
				int middleX = m_PositionX + (int)((m_PreviewWindow.ClientSize.Width >> 1) / m_Scale);
				int middleY = m_PositionY + (int)((m_PreviewWindow.ClientSize.Height >> 1) / m_Scale);				
				float factor = m_Scale / scale;
				int moveDeltaX = (int)((middleX - m_PositionX) * factor);
				int moveDeltaY = (int)((middleY - m_PositionY) * factor);
				
				m_PositionX = middleX - moveDeltaX;
				m_PositionY = middleY - moveDeltaY;
			}
						
			m_Scale = scale;
			
			if(m_WorkingBitmap != null)
			{
				// Every call starts a forced pass for the new size, even when the scale did not
				// change.
				ScalingArguments scalingArguments = new ScalingArguments(m_WorkingBitmap, ScaledWidth(), ScaledHeight(), QualityScaling());
			
				ProcessImage(scalingArguments, true);
			}
		}		
			
		/// <summary>
		/// First pulls the origin back so the window does not run past the right or bottom edge of
		/// the scaled image, then clamps it at zero. This pins an image smaller than the window to
		/// the origin. The cursor then shows whether dragging is possible.
		/// </summary>
		private void ValidateCoordinates()
		{
			if(m_PreviewWindow != null)
			{
				if(m_PreviewWindow.InvokeRequired)
				{
					m_PreviewWindow.Invoke(new ValidateCoordinatesDelegate(ValidateCoordinates));
				}
				else
				{
					int width = ScaledWidth();
					int height = ScaledHeight();
					int x = ScaledX();
					int y = ScaledY();
										
					if(width - x < m_PreviewWindow.ClientSize.Width)
					{
						m_PositionX = (int)((width - m_PreviewWindow.ClientSize.Width ) / m_Scale);
					}
					
					if(height - y < m_PreviewWindow.ClientSize.Height)
					{
						m_PositionY = (int)((height - m_PreviewWindow.ClientSize.Height) / m_Scale);
					}
					
					if(m_PositionX < 0)
					{
						m_PositionX = 0;
					}
					
					if(m_PositionY < 0)
					{
						m_PositionY = 0;
					}
					
					if(ScaledWidth() > m_PreviewWindow.ClientSize.Width + 1 || ScaledHeight() > m_PreviewWindow.ClientSize.Height + 1)
					{
						m_PreviewWindow.Cursor = System.Windows.Forms.Cursors.Hand;
					}
					else
					{
						m_PreviewWindow.Cursor = System.Windows.Forms.Cursors.Default;
					}
				}
			}
		}

		private void PreviewMouseLeave(object sender, EventArgs e)
		{
			// Leaving ends the drag without reprocessing; the last processed view stays until the
			// next pass.
			m_Dragging = false;
			m_LockPreviewWindow = false;
		}
		
		private void PreviewMouseUp(object sender, MouseEventArgs e)
		{							
			// The forced pass recomputes the result for the new pan position when ProcessAfterMove
			// allows it.
			if(m_ProcessAfterMove)
			{
				ProcessImage(null, true);
			}
			
			m_Dragging = false;
			m_LockPreviewWindow = false;
		}

		private void DoUpdateToolbarArea(object sender, EventArgs e)
		{
			if(m_Toolbar != null)
			{
				// Places the toolbar directly under the preview, overlapping it by one pixel and
				// two pixels wider.
				m_ToolbarControl.SetBounds(m_PreviewWindow.Location.X, m_PreviewWindow.Location.Y + (m_PreviewWindow.Height - 1), m_PreviewWindow.Width + 2, m_ToolbarControl.Height);
				m_Toolbar.SetBounds(0, 0, m_PreviewWindow.Width, m_Toolbar.Height);
			}
		}
#endregion

		/// <summary>
		/// The origin comes from the current pan in scaled pixels. Width and height start at the
		/// window's client size and are reduced only when width - x or height - y exceeds the
		/// bitmap's size.
		/// </summary>
		public void GetVisiblePortion(ref int x, ref int y, ref int width, ref int height, bool overlap, GeBitmap bitmap)
		{
			x = ScaledX();
			y = ScaledY();
									
			if(x < 0)
			{
				x = 0;
			}
			
			if(y < 0)
			{
				y = 0;
			}
			
			width = m_PreviewWindow.ClientSize.Width;
			height = m_PreviewWindow.ClientSize.Height;
			
			if(width - x > bitmap.Width)
			{
				width = bitmap.Width - x;
			}
			
			if(height - y > bitmap.Height)
			{
				height = bitmap.Height - y;
			}
		}

		public void ProcessAfterScale(bool process)
		{
			m_ProcessAfterScale = process;
		}
		
		public void ProcessAfterMove(bool process)
		{
			m_ProcessAfterMove = process;
		}
		
		public ImageProcessor Processor()
		{
			return m_Processor;
		}
		
		/// <summary>
		/// The scaled bitmap is swapped under the old bitmap's lock and the old one is disposed
		/// afterwards. The scale comes from the width ratio, so 500 scaled pixels from 2000 give
		/// 0.25.
		/// </summary>
		public void ScaledBitmap(GeBitmap scaledBitmap, GeBitmap sourceBitmap)
		{
			if(m_ScaledBitmap != null)
			{
				GeBitmap deleteScaledBitmap = m_ScaledBitmap;
				
				lock(m_ScaledBitmap)
				{				
					m_ScaledBitmap = scaledBitmap;
				}
				
				if(deleteScaledBitmap != scaledBitmap)
				{
					deleteScaledBitmap.Dispose();
				}
			}
			else
			{
				m_ScaledBitmap = scaledBitmap;
			}
			
			if(scaledBitmap != null && scaledBitmap.IsValid)
			{
				m_Scale = (float)scaledBitmap.Width / (float)sourceBitmap.Width;
				
				float zoom = 0.0f;
				
				// Appends doublings until the last level reaches the scale. For example, a scale
				// of 3 adds 2 and then 4, so zooming can step back to the fitted size. Levels are
				// only ever added.
				do
				{
					zoom = (float)m_ZoomLevels[m_ZoomLevels.Count - 1];
					
					if(m_Scale > zoom)
					{
						m_ZoomLevels.Add(zoom * 2.0f);
					}
				} while(zoom < m_Scale);

				ValidateCoordinates();
			}
		}
		
		public void ScaleBitmap(ScalingArguments scalingArguments, bool reset)
		{
			if(scalingArguments != null && scalingArguments.m_SourceBitmap != null)
			{
				GeBitmap scaledBitmap = new GeBitmap(scalingArguments.m_SourceBitmap, scalingArguments.m_Width, scalingArguments.m_Height, scalingArguments.m_QualityScaling);
	
				if(scaledBitmap == null)
				{
					GeneralError();
					return;
				}
	
				// In actual-size mode a reset puts the scale back to 1 and recentres the view, as
				// InitialScale does, before the new bitmap is stored.
				if(m_ActualSize)
				{
					if(reset)
					{
						m_Scale = 1.0f;
						if(m_WorkingBitmap != null)
						{
							m_PositionX = (m_WorkingBitmap.Width >> 1) - (m_PreviewWindow.ClientSize.Width >> 1);
							m_PositionY = (m_WorkingBitmap.Height >> 1) - (m_PreviewWindow.ClientSize.Height >> 1);
						}
					}
				}
				
				ScaledBitmap(scaledBitmap, scalingArguments.m_SourceBitmap);
			}
		}
			
		public PictureBox PreviewWindow()
		{
			return m_PreviewWindow;
		}
		
		public GeBitmap.GeResizeMethod QualityScaling()
		{
			if(!m_QualityScaling)
			{
				return GeBitmap.GeResizeMethod.RESIZE_POINT_SAMPLE;
			}
			
			return GeBitmap.GeResizeMethod.RESIZE_BICUBIC_FILTER;
		}
		
		public bool Shown()
		{
			return m_Shown;
		}
		
		public DevComponents.DotNetBar.Bar Toolbar()
		{
			return m_Toolbar;
		}
				
		public void GeneralError()
		{
			m_GeneralError = true;
		}
		
		public void ShowGeneralError()
		{
			ShowGeneralError(0);
		}
		
		/// <summary>
		/// The message box appears at most once per form, and only after GeneralError has set the
		/// flag. Types 1 and 2 add a line on whether scaling or processing failed.
		/// </summary>
		public void ShowGeneralError(int type)
		{
			if(m_GeneralError && !m_GeneralErrorShown)
			{
				m_GeneralErrorShown = true;
				string message = "Could not create a preview image for this operation.\r\n\r\nThis is normally due to insufficient memory and probably because you are currently working on a very, very large image.\r\n\r\nPlease exit the program and try again, or reduce the size of the image that you are working on if that fails.";
				
				if(type == 1)
				{
					message += "\r\n\r\nThe error occurred when trying to scale the image to the size of the preview window.";
				}
				else if(type == 2)
				{
					message += "\r\n\r\nThe error occurred when trying to process the preview image.";
				}
				
				MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
