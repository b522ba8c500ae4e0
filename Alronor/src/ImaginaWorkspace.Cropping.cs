/*
 * Handles moving through the workspace's file list, the best-fit and actual-size view commands,
 * and mouse presses on the rendering window. What a press does depends on the current window
 * operation and the modifier keys: it can start cropping, straightening, rotation, dragging or
 * splitting, or select a thumbnail. Cropping runs in stages. The first press places both rectangle
 * corners at the pointer and sets stage 1. At stage 2, a press inside the normalised rectangle
 * opens an ImageProcessing dialog that runs CropImage or StraightenImage as its background
 * delegate, and a press outside cancels. Those methods and UpdateCropStatusText share the
 * m_CropX0..m_CropY1 window coordinates. They map them to clamped bitmap pixels before changing
 * the bitmap or reporting its size.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using libimage.Managed;
using DevComponents.DotNetBar;
using Alronor.Forms;

namespace Alronor
{
	/// <summary>This is the actual Imagina UI</summary>
	public sealed partial class ImaginaWorkspace : Office2007RibbonForm
	{
		/// <summary>Handles changing an image</summary>
		private void FauxLoadImage()
		{
			// Updates only the status bar and the thumbnail timer, without loading the bitmap.
			// newFile stays empty when the index is past the end of the list, for example with no
			// files, so the status text is cleared.
			string newFile="";
		
			if(m_CurrentImage<m_FileNames.Count)
				newFile=m_FileNames[m_CurrentImage] as string;

			// The count is shown one-based, so index 2 of 5 files reads "3 of 5".
			if(m_FileNames.Count>0)
				m_StatusBarFileNumber.Text=String.Format("{0} of {1}",m_CurrentImage+1,m_FileNames.Count);
			else
				m_StatusBarFileNumber.Text="";
                                                                   
			if(newFile.Length>0)
				StatusText("Moving to "+FileNameOnly(newFile));
			else
				StatusText("");

			// Every call reloads the navigation countdown from the m_ThumbnailTime preference.
			m_ThumbnailsNavTimer=PersistentState().m_Preferences.m_ThumbnailTime;
		}

		/// <summary>Go to the next image</summary>
		/// <param name="skipLoad">Skip the loading?</param>
		/// <param name="skipChange">Skip the actual change</param>
		private void NextImage(bool skipLoad,bool skipChange)
		{
			// When the project location has changed, the list is rebuilt before the index moves,
			// so the wrap test below uses the new count.
			bool updated=ProjectLocationChanged();
			int orig=m_CurrentImage;
 
			if(updated)
				UpdateFileNames();

			if(!skipChange)
			{
				// Wraps forward: with 5 files, index 4 becomes 5, which is not below Count, so it
				// returns to 0.
				m_CurrentImage++;

				if(m_CurrentImage>=m_FileNames.Count)
					m_CurrentImage=0;
			}

			// With a single file, 0 wraps back to 0 and nothing is loaded. The exceptions are a
			// rebuilt list or skipChange, which reloads the current entry.
			if(updated || orig!=m_CurrentImage || skipChange)
			{
				if(!skipLoad)
				{
					// When NeedsSave is true, m_NavNextDown is zeroed before LoadImage runs with
					// direction 1.
					if(NeedsSave())
						m_NavNextDown=0;
				
					LoadImage(1);
				}
				else
					FauxLoadImage();
			}
		}

		/// <summary>Go to the previous image</summary>
		/// <param name="skipLoad">Skip the loading?</param>
		/// <param name="skipChange">Skip the actual change</param>
		private void PrevImage(bool skipLoad,bool skipChange)
		{
			bool updated=ProjectLocationChanged();
			int orig=m_CurrentImage;
 
			if(updated)
				UpdateFileNames();

			if(!skipChange)
			{
				// Wraps backward: with 5 files, index 0 becomes -1 and then 4. Math.Max keeps an
				// empty list at 0 rather than -1.
				m_CurrentImage--;
	
				if(m_CurrentImage<0)
					m_CurrentImage=Math.Max(0,m_FileNames.Count-1);
			}

			// Same reload rule as NextImage: a refreshed list, a moved index or skipChange.
			if(updated || orig!=m_CurrentImage || skipChange)
			{
				if(!skipLoad)
				{
					if(NeedsSave())
						m_NavPrevDown=0;
				
					// Direction -1 is passed to LoadImage, where the forward path passes 1.
					LoadImage(-1);
				}
				else
					FauxLoadImage();
			}
		}

		/// <summary>Best fit</summary>
		private void m_MenuViewBestFit_Click(object sender,EventArgs e)
		{
			// Best fit is remembered in m_ViewScale, so StraightenImage re-fits afterwards. Only
			// the flag for the current 2D or 3D mode is set.
			m_ViewScale=ViewScaleType.BestFit;

			if(PersistentState().m_3DVisuals)
				m_BestFit3D=true;
			else
				m_BestFit2D=true;

			PerformBestFit();
		}

		/// <summary>Performs a best fit</summary>
		private void PerformBestFit()
		{
			// Without a rendering this does nothing. The scale is computed first, then the
			// rendering is zoomed and re-centred at the origin.
			if(m_CurrentRendering!=null)
			{
				CalculateBestFitScale(m_CurrentRendering,m_ImageWindow);
				m_CurrentRendering.ZoomToBestFit(false,PersistentState().m_3DVisuals);
				m_CurrentRendering.PositionTo(new Vector2(0.0f,0.0f),PersistentState().m_3DVisuals);
			}
		}

		/// <summary>Actual size</summary>
		private void m_MenuViewActualSize_Click(object sender,EventArgs e)
		{
			// The mode is recorded even when no image is shown, so it persists for the next
			// rendering.
			m_ViewScale=ViewScaleType.ActualSize;
			
			if(m_CurrentRendering!=null)
			 	m_CurrentRendering.ZoomToActualSize(false,m_D3DDevice,RenderingWindow(),m_ImageWindow,PersistentState().m_3DVisuals);	
		}

		/// <summary>Normalise the cropping area</summary>
		private void NormaliseCroppingArea()
		{
			int tmp;

			// Swaps corners so that X0 <= X1 and Y0 <= Y1, because a drag can go up and left. For
			// example, dragging from (300,200) to (100,50) gives X 100..300 and Y 50..200.
			if(m_CropX0>m_CropX1)
			{
				tmp=m_CropX0;
				m_CropX0=m_CropX1;
				m_CropX1=tmp;
			}

			if(m_CropY0>m_CropY1)
			{
				tmp=m_CropY0;
				m_CropY0=m_CropY1;
				m_CropY1=tmp;
			}
		}

		/// <summary>Gets the D3D device, or null if it is not valid</summary>
		private Microsoft.DirectX.Direct3D.Device D3DDevice()
		{
			// Returns null while the device is flagged invalid, which makes the mouse-down handler
			// bail out.
			if(!m_D3DDeviceValid)
				return null;

			return m_D3DDevice;
		}

		/// <summary>Mouse down on rendering window</summary>
		private void m_Preview_MouseDown(object sender,System.Windows.Forms.MouseEventArgs e)
		{
			// The pointer position is stored before the early return, so ManageMouse, MouseIn and
			// MouseOver always see the latest coordinates.
			m_MouseCoordsX=e.X;
			m_MouseCoordsY=e.Y;
			ManageMouse();

			if(m_CurrentRendering==null || D3DDevice()==null)
				return;
			
			if(e.Button==System.Windows.Forms.MouseButtons.Left)
			{
				if(m_WindowOperation==WindowOperation.Cropping)
				{
					if(m_CroppingStage==0)
					{
						StatusText("Drag the rectangle to define the cropping area ...");

						// Both corners start at the press point, giving a zero-size rectangle
						// until the drag widens it.
						m_CropX0=m_CropX1=e.X;
						m_CropY0=m_CropY1=e.Y;

						m_CroppingStage=1;
					}
					else if(m_CroppingStage==2)
					{
						// Normalising first is required because MouseIn tests x0 <= x <= x1 and y0
						// <= y <= y1.
						NormaliseCroppingArea();

						// -1 means no corner handle is grabbed. Any other value moves to stage 3
						// instead of applying or cancelling.
						if(m_CroppingCorner==-1 )
						{
							if(m_StraighteningCropping)
							{
								// A click inside applies the change. The operation and toolbar are
								// reset before the modal dialog runs StraightenImage on the
								// current bitmap.
								if(MouseIn(m_CropX0,m_CropY0,m_CropX1,m_CropY1))
								{
									m_WindowOperation=WindowOperation.None; 
									m_CroppingStage=0;
									SetupToolbar();
									new ImageProcessing("Straighten",m_CurrentRendering.Bitmap,null,new BackgroundProcessImageDelegate(Instance.StraightenImage),null,true,false,false,"Straighten Image","Straightening image, please wait ...").ShowDialog(this);
								}
								else
								{
									// A click outside the rectangle cancels: the mode is reset,
									// the status text is cleared and the cursor is restored.
									ResetMode(); 
									m_WindowOperation=WindowOperation.None; 
									m_CroppingStage=0;
									StatusText("");
									RenderingWindow().Cursor=Cursors.Default;
								}
							}
							else 
							{
								// Same inside/outside rule as straightening, but the dialog runs
								// CropImage.
								if(MouseIn(m_CropX0,m_CropY0,m_CropX1,m_CropY1))
								{
									m_MouseCoordsY=e.Y;
									m_WindowOperation=WindowOperation.None;
									m_CroppingStage=0;
									SetupToolbar();
									new ImageProcessing("Crop",m_CurrentRendering.Bitmap,null,new BackgroundProcessImageDelegate(Instance.CropImage),null,true,false,false,"Crop Image","Cropping image, please wait ...").ShowDialog(this);
								}
								else
								{
									ResetMode(); 
									m_WindowOperation=WindowOperation.None; 
									m_CroppingStage=0;
									StatusText("");
									RenderingWindow().Cursor=Cursors.Default;
								}
							}
						}
						else
						{
							m_CroppingStage=3;
						}
					}
				}
				else if(m_WindowOperation==WindowOperation.Straightening)
				{
					if(m_StraightenStage==0)
					{
						if(m_StraightenType==0)
							StatusText("Drag the line to specify the horizontal axis ...");
						else
							StatusText("Drag the line to specify the vertical axis ...");

						// The axis line starts with zero length at the press point, and stage 1
						// follows.
						m_HorizonX0=m_HorizonX1=e.X;
						m_HorizonY0=m_HorizonY1=e.Y;

						m_StraightenStage=1;
					}
				}
				else if(m_WindowOperation==WindowOperation.None)
				{
					// Shift starts free rotation and Control starts snap rotation. Either one
					// applies only in 2D, not for movies, and only when the pointer is over the
					// image. The press point and the bitmap position under it are recorded as the
					// rotation reference.
					if(ShiftPressed && !PersistentState().m_3DVisuals && !m_CurrentRendering.IsMovie())
					{
						if(m_CurrentRendering.MouseIn(m_D3DDevice,RenderingWindow(),m_ImageWindow,PersistentState().m_3DVisuals,0))
						{
							m_WindowOperation=WindowOperation.FreeRotating;
							m_DragX=e.X;
							m_DragY=e.Y;
							m_DragRotationStart=m_CurrentRendering.MouseBitmapPosition(m_ImageWindow,false);
						}
					}
					else if(ControlPressed && !PersistentState().m_3DVisuals && !m_CurrentRendering.IsMovie())
					{
						if(m_CurrentRendering.MouseIn(m_D3DDevice,RenderingWindow(),m_ImageWindow,PersistentState().m_3DVisuals,0))
						{
							m_WindowOperation=WindowOperation.SnapRotating;
							m_DragX=e.X;
							m_DragY=e.Y;
							m_DragRotationStart=m_CurrentRendering.MouseBitmapPosition(m_ImageWindow,false);
						}
					}
					else if(ImageThumbnails.SelectedThumbnail()!=null)
					{
						// Finds the selected thumbnail's file in the list by case-insensitive
						// comparison. set stays -1 when the file is absent, and then nothing
						// loads.
						ImageThumbnails.ImageThumbnail it=ImageThumbnails.SelectedThumbnail();
						string selectFile=it.FileName().ToLower();
						int index=0,set=-1,at=m_CurrentImage;

						foreach(String filename in m_FileNames)
						{
							if(filename.ToLower().Equals(selectFile))
							{
								set=index;
								break;
							}

							index++;
						}

						if(set!=-1 && m_CurrentImage!=set)
						{
							// The direction points toward the target but flips when the gap is
							// more than half the list, treating wrap-around as shorter. For
							// example, with 10 files, moving from 1 to 8 gives +1, but |1-8| = 7 >
							// 5, so it becomes -1.
							int direction=(set<at)?-1:1;

							if(Math.Abs(m_CurrentImage-set)>m_FileNames.Count/2)
								direction=-direction;

							m_CurrentImage=set;
							LoadImage(direction,true);
						}
					}
					else
					{
						// Priority order: the thumbnails window title, then the properties window,
						// then a pending splitter, then a drag of the image itself.
						m_DraggingWindow=null;

						if(m_ThumbnailsWindow.MouseOverTitle)
							m_DraggingWindow=m_ThumbnailsWindow;
						else if(m_PropertiesWindow.MouseOver)
							m_DraggingWindow=m_PropertiesWindow;

						if(m_DraggingWindow!=null)
						{
							m_DraggingWindow.StartDrag(new System.Drawing.Point(m_MouseCoordsX,m_MouseCoordsY));
						}
						else if(m_SplittingV || m_SplittingH)
						{
							StartSplit();
						}
						else if(m_CurrentRendering.ContainsPointWindowSpace(new System.Drawing.Point(m_MouseCoordsX,m_MouseCoordsY),m_D3DDevice,RenderingWindow(),m_ImageWindow,PersistentState().m_3DVisuals,0))
						{
							m_WindowOperation=WindowOperation.Dragging;
							m_DragX=e.X;
							m_DragY=e.Y;
							m_DragFrom=m_CurrentRendering.Position();

							// In 3D, the mouse ray is intersected with the plane through the
							// origin with normal (0,1,0). The hit point starts the physics drag,
							// and m_DragOffset then holds that hit relative to the body's
							// position.
							if(PersistentState().m_3DVisuals)
							{	
								Microsoft.DirectX.Vector3 p=new Microsoft.DirectX.Vector3(0.0f,0.0f,0.0f);
								Microsoft.DirectX.Vector3 d=new Microsoft.DirectX.Vector3(0.0f,0.0f,0.0f);
                          
								Math3D.MouseDirection(D3DDevice(),RenderingWindow(),m_ImageWindow,new System.Drawing.Point(m_MouseCoordsX,m_MouseCoordsY),ref p,ref d);
								Math3D.RayPlaneIntersection(p,d,new Microsoft.DirectX.Vector3(0.0f,0.0f,0.0f),new Microsoft.DirectX.Vector3(0.0f,1.0f,0.0f),ref m_DragOffset);

								m_CurrentRendering.StartDragging(m_DragOffset);
								m_DragOffset-=m_CurrentRendering.Physics().GetPosition();
							}
						}
					}
				}
			}
			else if(e.Button==System.Windows.Forms.MouseButtons.Right)
			{
				// With no operation active, a right press starts free rotation on a 2D, non-movie
				// image under the pointer. If any operation is active, the press cancels it
				// through ResetMode.
				if(m_WindowOperation==WindowOperation.None)
				{
					if(!PersistentState().m_3DVisuals && !m_CurrentRendering.IsMovie() && m_CurrentRendering.MouseIn(m_D3DDevice,RenderingWindow(),m_ImageWindow,PersistentState().m_3DVisuals,0))
					{
						m_WindowOperation=WindowOperation.FreeRotating;
						m_DragX=e.X;
						m_DragY=e.Y;
						m_DragRotationStart=m_CurrentRendering.MouseBitmapPosition(m_ImageWindow,false);
					}
				}
				else
				{
					ResetMode();
				}
			}
		}

		/// <summary>Straighten the image</summary>
		/// <param name="bitmap">The source image</param>
		/// <param name="baseArguments">The arguments</param>
		/// <returns>True if OK</returns>
		public bool StraightenImage(GeBitmap bitmap,object baseArguments)
		{
			// Maps the window corners into image-centred, unrotated coordinates: subtract the
			// rendering's screen position, divide by the scale, then rotate by -angle. For
			// example, with position (400,300), scale 0.5 and angle 0, corner (500,300) becomes
			// (200,0).
			Microsoft.DirectX.Vector2 renderingPosition=m_CurrentRendering.PositionScreenSpace(RenderingWindow(),m_ImageWindow);

			Microsoft.DirectX.Vector2 p0=new Vector2(m_CropX0-renderingPosition.X,m_CropY0-renderingPosition.Y);
			Microsoft.DirectX.Vector2 p1=new Vector2(m_CropX1-renderingPosition.X,m_CropY1-renderingPosition.Y);

			p0*=(1.0f/m_CurrentRendering.ScaleTo());
			p1*=(1.0f/m_CurrentRendering.ScaleTo());

			float angle=m_CurrentRendering.Angle(m_CurrentRendering.m_Orientation);

			float tmpX=p0.X*((float)(Math.Cos(-angle)))-p0.Y*((float)(Math.Sin(-angle)));
			float tmpY=p0.X*((float)(Math.Sin(-angle)))+p0.Y*((float)(Math.Cos(-angle)));
			
			p0=new Vector2(tmpX,tmpY);

			tmpX=p1.X*((float)(Math.Cos(-angle)))-p1.Y*((float)(Math.Sin(-angle)));
			tmpY=p1.X*((float)(Math.Sin(-angle)))+p1.Y*((float)(Math.Cos(-angle)));

			// Rotation is reset only after both corners are un-rotated, because they were computed
			// with the old angle.
			m_CurrentRendering.ResetRotation(true);
			if(m_ViewScale==ViewScaleType.BestFit)
				PerformBestFit();
			
			p1=new Vector2(tmpX,tmpY);

			// Moves the origin from the bitmap centre to the top-left pixel. With the example
			// above and a width of 1000, X 200 becomes 700.
			p0.X+=m_CurrentRendering.Bitmap.Width*0.5f;
			p1.X+=m_CurrentRendering.Bitmap.Width*0.5f;
			p0.Y+=m_CurrentRendering.Bitmap.Height*0.5f;
			p1.Y+=m_CurrentRendering.Bitmap.Height*0.5f;

			if(p0.X>p1.X)
			{
				float tx=p0.X;
				p0.X=p1.X;
				p1.X=tx;
			}
			if(p0.Y>p1.Y)
			{
				float ty=p0.Y;
				p0.Y=p1.Y;
				p1.Y=ty;
			}

			// Floors to whole pixels. p0 is clamped only at 0, while p1 is also capped at the last
			// column and row.
			p0.X=(float)(Math.Floor(Math.Max(0.0f,p0.X)));
			p0.Y=(float)(Math.Floor(Math.Max(0.0f,p0.Y)));
			p1.X=(float)(Math.Floor(Math.Max(0.0f,p1.X)));
			p1.Y=(float)(Math.Floor(Math.Max(0.0f,p1.Y)));
			p1.X=(float)(Math.Floor(Math.Min(m_CurrentRendering.Bitmap.Width-1,p1.X)));
			p1.Y=(float)(Math.Floor(Math.Min(m_CurrentRendering.Bitmap.Height-1,p1.Y)));

			// Shifts the rendering by the kept rectangle's centre offset, rotated into view
			// orientation, so the kept region stays put on screen. For example, X 600..799 in a
			// 1000-wide bitmap has centre 699.5, which is an offset of 199.5.
			Microsoft.DirectX.Vector2 original=m_CurrentRendering.Position();
			Microsoft.DirectX.Vector2 centre=new Vector2((p0.X+p1.X)*0.5f,(p0.Y+p1.Y)*0.5f);
			centre-=new Vector2(m_CurrentRendering.Bitmap.Width*0.5f,m_CurrentRendering.Bitmap.Height*0.5f);
			centre=m_CurrentRendering.Rotate(centre);
			m_CurrentRendering.Position(original-centre,true,false);

			// The size is inclusive, so X 100..299 is 200 pixels wide. A failed rotate reports
			// GeneralError, but the method still returns true.
			if(!m_CurrentRendering.Bitmap.Rotate((int)(p0.X),(int)(p0.Y),(int)(p1.X-p0.X+1),(int)(p1.Y-p0.Y+1),-m_StraighteningAngle,true))
				GeneralError();

			// The bitmap changed, so the fit scale and device resources are rebuilt before any
			// re-fit.
			CalculateBestFitScale(m_CurrentRendering,m_ImageWindow);
			UpdateBitmapResources(m_D3DDevice);

			if(m_ViewScale==ViewScaleType.BestFit)
			{
				PerformBestFit();
				ResetTimer();
			}
		
			return true;
		}
		
		/// <summary>Crop the image window space</summary>
		/// <param name="bitmap">The source image</param>
		/// <param name="baseArguments">The arguments</param>
		/// <returns>True if OK</returns>
		public bool CropImageWindow(GeBitmap bitmap,object baseArguments)
		{
			// ViewPixel maps the window corners straight to bitmap pixels. Unlike CropImage, the
			// rendering is repositioned only when the crop succeeds.
			Microsoft.DirectX.Vector2 p0=m_CurrentRendering.ViewPixel(new System.Drawing.Point(m_CropX0,m_CropY0),false,RenderingWindow(),m_ImageWindow);
			Microsoft.DirectX.Vector2 p1=m_CurrentRendering.ViewPixel(new System.Drawing.Point(m_CropX1,m_CropY1),false,RenderingWindow(),m_ImageWindow);

			if(p0.X>p1.X)
			{
				float tx=p0.X;
				p0.X=p1.X;
				p1.X=tx;
			}
			if(p0.Y>p1.Y)
			{
				float ty=p0.Y;
				p0.Y=p1.Y;
				p1.Y=ty;
			}

			p0.X=(float)(Math.Floor(Math.Max(0.0f,p0.X)));
			p0.Y=(float)(Math.Floor(Math.Max(0.0f,p0.Y)));
			p1.X=(float)(Math.Floor(Math.Max(0.0f,p1.X)));
			p1.Y=(float)(Math.Floor(Math.Max(0.0f,p1.Y)));
			p1.X=(float)(Math.Floor(Math.Min(m_CurrentRendering.Bitmap.Width-1,p1.X)));
			p1.Y=(float)(Math.Floor(Math.Min(m_CurrentRendering.Bitmap.Height-1,p1.Y)));

			Microsoft.DirectX.Vector2 original=m_CurrentRendering.Position();
			Microsoft.DirectX.Vector2 centre=new Vector2((p0.X+p1.X)*0.5f,(p0.Y+p1.Y)*0.5f);
			centre-=new Vector2(m_CurrentRendering.Bitmap.Width*0.5f,m_CurrentRendering.Bitmap.Height*0.5f);
			centre=m_CurrentRendering.Rotate(centre);

			// Inclusive size again: p1 - p0 + 1 on each axis.
			if(!m_CurrentRendering.Bitmap.Crop((int)(p0.X),(int)(p0.Y),(int)(p1.X-p0.X+1),(int)(p1.Y-p0.Y+1)))
			{
				GeneralError();
			}
			else
			{
				m_CurrentRendering.Position(original-centre,true,false);
			}

			UpdateBitmapResources(m_D3DDevice);
			ResetRenderingZoom(false);
		
			return true;
		}

		/// <summary>Crop the image</summary>
		/// <param name="bitmap">The source image</param>
		/// <param name="baseArguments">The arguments</param>
		/// <returns>True if OK</returns>
		public bool CropImage(GeBitmap bitmap,object baseArguments)
		{
			// Uses the same window-to-pixel mapping and clamping as UpdateCropStatusText, so the
			// applied crop matches the reported one. The position is shifted before cropping,
			// whatever the crop's outcome.
			Microsoft.DirectX.Vector2 p0=m_CurrentRendering.ViewPixel(new System.Drawing.Point(m_CropX0,m_CropY0),false,RenderingWindow(),m_ImageWindow);
			Microsoft.DirectX.Vector2 p1=m_CurrentRendering.ViewPixel(new System.Drawing.Point(m_CropX1,m_CropY1),false,RenderingWindow(),m_ImageWindow);

			if(p0.X>p1.X)
			{
				float tx=p0.X;
				p0.X=p1.X;
				p1.X=tx;
			}
			if(p0.Y>p1.Y)
			{
				float ty=p0.Y;
				p0.Y=p1.Y;
				p1.Y=ty;
			}

			p0.X=(float)(Math.Floor(Math.Max(0.0f,p0.X)));
			p0.Y=(float)(Math.Floor(Math.Max(0.0f,p0.Y)));
			p1.X=(float)(Math.Floor(Math.Max(0.0f,p1.X)));
			p1.Y=(float)(Math.Floor(Math.Max(0.0f,p1.Y)));
			p1.X=(float)(Math.Floor(Math.Min(m_CurrentRendering.Bitmap.Width-1,p1.X)));
			p1.Y=(float)(Math.Floor(Math.Min(m_CurrentRendering.Bitmap.Height-1,p1.Y)));

			Microsoft.DirectX.Vector2 original=m_CurrentRendering.Position();
			Microsoft.DirectX.Vector2 centre=new Vector2((p0.X+p1.X)*0.5f,(p0.Y+p1.Y)*0.5f);
			centre-=new Vector2(m_CurrentRendering.Bitmap.Width*0.5f,m_CurrentRendering.Bitmap.Height*0.5f);
			centre=m_CurrentRendering.Rotate(centre);
			m_CurrentRendering.Position(original-centre,true,false);

			// A failed crop reports GeneralError, but resources are still refreshed and true is
			// returned.
			if(!m_CurrentRendering.Bitmap.Crop((int)(p0.X),(int)(p0.Y),(int)(p1.X-p0.X+1),(int)(p1.Y-p0.Y+1)))
				GeneralError();

			UpdateBitmapResources(m_D3DDevice);
			ResetRenderingZoom(false);
		
			return true;
		}

		/// <summary>Determines if the mouse is on a point</summary>
		private bool MouseOver(int x,int y)
		{
			// True when the pointer is within 7 pixels on both axes of the point, which is a 15 by
			// 15 square.
			if(Math.Abs(m_MouseCoordsX-x)<8 && Math.Abs(m_MouseCoordsY-y)<8)
				return true;

			return false;
		}	

		/// <summary>Determines if the mouse is within a rectangle</summary>
		private bool MouseIn(int x0,int y0,int x1,int y1)
		{
			// Inclusive bounds that assume x0 <= x1 and y0 <= y1, which is why callers normalise
			// first.
			if(m_MouseCoordsX>=x0 && m_MouseCoordsX<=x1 && m_MouseCoordsY>=y0 && m_MouseCoordsY<=y1)
				return true;

			return false;
		}	

		/// <summary>Update the crop status text</summary>
		private void UpdateCropStatusText()
		{
			// Repeats the crop mapping so the text shows exactly the rectangle CropImage would
			// cut.
			Microsoft.DirectX.Vector2 p0=m_CurrentRendering.ViewPixel(new System.Drawing.Point(m_CropX0,m_CropY0),false,RenderingWindow(),m_ImageWindow);
			Microsoft.DirectX.Vector2 p1=m_CurrentRendering.ViewPixel(new System.Drawing.Point(m_CropX1,m_CropY1),false,RenderingWindow(),m_ImageWindow);

			if(p0.X>p1.X)
			{
				float tx=p0.X;
				p0.X=p1.X;
				p1.X=tx;
			}
			if(p0.Y>p1.Y)
			{
				float ty=p0.Y;
				p0.Y=p1.Y;
				p1.Y=ty;
			}

			p0.X=(float)(Math.Floor(Math.Max(0.0f,p0.X)));
			p0.Y=(float)(Math.Floor(Math.Max(0.0f,p0.Y)));
			p1.X=(float)(Math.Floor(Math.Max(0.0f,p1.X)));
			p1.Y=(float)(Math.Floor(Math.Max(0.0f,p1.Y)));
			p1.X=(float)(Math.Floor(Math.Min(m_CurrentRendering.Bitmap.Width-1,p1.X)));
			p1.Y=(float)(Math.Floor(Math.Min(m_CurrentRendering.Bitmap.Height-1,p1.Y)));

			// For example, corners (100,50) and (2099,1549) give Width 2000, Height 1500 and 3
			// mpx.
			string text=String.Format("Crop to X: {0}, Y: {1}, Width: {2}, Height: {3}, {4:0.##} mpx",(int)(p0.X),(int)(p0.Y),(int)(p1.X-p0.X+1),(int)(p1.Y-p0.Y+1),((int)(p1.X-p0.X+1))*((int)(p1.Y-p0.Y+1))/1000000.0f);
			StatusText(text);
		}	
	}
}
