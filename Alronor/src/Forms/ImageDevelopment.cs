/*
 * Drives a raw-development dialog. Radio groups and sliders are read into ProcessArguments by
 * GetProperties and written back from a GeRawDevelopment by SetProperties, and both use matching
 * linear mappings for gamma, toe slope, saturation and brightness. The image-processing form calls
 * GatherArguments and then the first ProcessImage overload. That overload skips work when the
 * settings equal m_LastArguments unless forced, and otherwise hands off to the processor, which
 * calls back into the container overload. The container overload stores the settings on the
 * original bitmap, loads the file (showing a marked thumbnail first when the bitmap was not yet
 * valid), scales it into the preview and enables the toolbar. OK saves settings to workspace
 * state; Cancel records the bitmap so FormClosing can destroy it and, for menu launches, restore
 * the saved settings.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Diagnostics;

using libimage.Managed;
using DevComponents.DotNetBar;


namespace Alronor.Forms
{
	public partial class ImageDevelopment : ImageProcessingParentForm
	{
		/// <summary>
		/// Lets EnableScalingButtons re-invoke itself on the thread that owns the form.
		/// </summary>
		private delegate void EnableScalingButtonsDelegate();

		/// <summary>
		/// Settings carried through the processor for one preview pass: the raw development values
		/// plus per-pass fields that SameAs does not compare.
		/// </summary>
		public class ProcessArguments : GeBitmap.GeRawDevelopment
		{
			/// <summary>
			/// True only for forced passes that carry scaling arguments on an already valid bitmap;
			/// the container overload then skips reloading the file.
			/// </summary>
			public bool m_ScaleOnly;
			/// <summary>
			/// When null, the container overload builds scaling from the processing form's current
			/// scaled width and height instead.
			/// </summary>
			public ScalingArguments m_ScalingArguments;

			/// <summary>
			/// Compares every development setting one by one. m_ScaleOnly, m_ScalingArguments and
			/// m_UpdateBitmapResources are left out, so two sets that differ only in scaling count
			/// as the same.
			/// </summary>
			public bool SameAs(ProcessArguments rhs)
			{
				return 
					ExposureBrightness() == rhs.ExposureBrightness() && 
					ExposureMethod() == rhs.ExposureMethod() && 
					FourColourInterpolation() == rhs.FourColourInterpolation() && 
					GammaEncoding() == rhs.GammaEncoding() && 
					HighlightControlMethod() == rhs.HighlightControlMethod() && 
					HighlightSaturationPoint() == rhs.HighlightSaturationPoint() && 
					InterpolationMethod() == rhs.InterpolationMethod() && 
					NoiseReductionPasses() == rhs.NoiseReductionPasses() && 
					OutputColourSpace() == rhs.OutputColourSpace() && 
					WhiteBalanceColour() == rhs.WhiteBalanceColour() && 
					WhiteBalanceMethod() == rhs.WhiteBalanceMethod() && 
					WaveletDenoising() == rhs.WaveletDenoising() &&
					ToeSlope() == rhs.ToeSlope();
			}

			/// <summary>
			/// GetProperties never sets this, so every fresh instance starts true. The constructor
			/// sets it from its argument, and ProcessImage copies it into each new argument set.
			/// </summary>
			public bool m_UpdateBitmapResources = true;
		}

		public ImageDevelopment(GeBitmap bitmap, ImageRendering rendering, string fileName, bool fromMenu, bool restoreOnCancel, bool updateBitmapResources)
		{
			// Controls must exist before the colour table, tooltips and SetProperties below touch
			// them.
			InitializeComponent();

			DevComponents.DotNetBar.RibbonPredefinedColorSchemes.ApplyOffice2007ColorTable(this);

			ImageManipulation.SetupSuperTooltips(m_ToolTip, this);

			m_FileName = fileName;
			m_FromMenu = fromMenu;
			m_RestoreOnCancel = restoreOnCancel;

			// Stored inverted because the m_Advanced_Click call below flips it back, which also
			// syncs the button text and panel visibility to the saved choice.
			m_UsingAdvancedControls = !ImaginaWorkspace.Instance.PersistentState().m_DevelopmentAdvanced;

			// A prompt raised while opening a file starts from the last accepted settings; from
			// the menu, the bitmap keeps the settings it already has.
			if (!m_FromMenu)
			{
				bitmap.RawDevelopment(ImaginaWorkspace.Instance.PersistentState().m_RawDevelopment);
			}

			// The manual white balance colour has no control of its own, so it is held here and
			// copied into every argument set by GetProperties.
			m_WhiteBalanceColour = bitmap.RawDevelopment().WhiteBalanceColour();

			SetProperties(bitmap.RawDevelopment());
			// Snapshot that FormClosing puts back on the bitmap when a menu-launched dialog is
			// cancelled.
			m_RawDevelopment.Assign(bitmap.RawDevelopment());

			m_DontAsk.Checked = ImaginaWorkspace.Instance.PersistentState().m_DontAskRaw;
			m_DontAskTemporarily.Checked = ImaginaWorkspace.Instance.PersistentState().m_DontAskTemporarilyRaw;

			m_Advanced_Click(null, new EventArgs());

			// Baseline for SameAs, so an unforced first request with unchanged settings does no
			// work.
			m_LastArguments = GatherArguments() as ProcessArguments;
			m_LastArguments.m_UpdateBitmapResources = updateBitmapResources;

			// A bitmap that is not valid has not been loaded yet; the first processing pass then
			// shows the file's thumbnail before the full load.
			if (!bitmap.IsValid)
			{
				m_LoadThumbnail = true;
			}

			// The new instance is not stored here; the next line relies on m_ProcessingForm being
			// available once it has been built.
			new ImageProcessingForm(this, false, bitmap, new UpdateImageDelegate(ProcessImage), new ProcessArgumentsDelegate(GatherArguments), false, false, false, false, rendering.CompositeOrientation());

			// Kept disabled until the first preview completes; EnableScalingButtons turns it back
			// on.
			m_ProcessingForm.Toolbar().Enabled = false;

			if (fromMenu)
			{
				m_DontAsk.Visible = false;
				m_DontAskTemporarily.Visible = false;
			}
			else
			{
				// Per-file prompts name the file and label Cancel as Skip; the button keeps
				// DialogResult.Cancel, so it still closes the form the same way.
				Text += " for " + ImaginaWorkspace.FileNameOnly(fileName);
				m_Cancel.Text = "Skip";
			}

		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The saved development comes from the original bitmap, which the container ProcessImage
		/// overload updates on each pass. It therefore holds the last processed settings, not a
		/// fresh read of the controls.
		/// </summary>
		private void m_OK_Click(object sender, EventArgs e)
		{
			ImaginaWorkspace.Instance.PersistentState().m_DevelopmentAdvanced = m_UsingAdvancedControls;
			ImaginaWorkspace.Instance.PersistentState().m_RawDevelopment.Assign(m_ProcessingForm.OriginalBitmap().RawDevelopment());
			ImaginaWorkspace.Instance.PersistentState().m_DontAskRaw = m_DontAsk.Checked;
			ImaginaWorkspace.Instance.PersistentState().m_DontAskTemporarilyRaw = m_DontAskTemporarily.Checked;
			
			m_ProcessingForm.OKClick(null, null, null, false);
		}

		private void m_Cancel_Click(object sender, EventArgs e)
		{
			// Only records the bitmap. The button's DialogResult closes the form, and FormClosing
			// does the cleanup.
			m_CancelledBitmap = m_ProcessingForm.OriginalBitmap();
		}

		/// <summary>
		/// Returns object to fit the processing form's argument delegate. The result is always a
		/// ProcessArguments with m_ScaleOnly false and no scaling arguments.
		/// </summary>
		public object GatherArguments()
		{
			ProcessArguments processArguments = new ProcessArguments();

			GetProperties(processArguments);

			return processArguments;
		}

		public bool ProcessImage(ImageProcessor processor, ScalingArguments scalingArguments, bool force)
		{
			ProcessArguments processArguments = GatherArguments() as ProcessArguments;
			
			// Forced passes always run. Otherwise, a request whose settings match the last run
			// returns true without reprocessing.
			if (force || !processArguments.SameAs(m_LastArguments))
			{
				// Carried over because GatherArguments resets it to the default true.
				processArguments.m_UpdateBitmapResources = m_LastArguments.m_UpdateBitmapResources;
				m_LastArguments = processArguments;

				// For example, a forced rescale after the image is loaded sets this true. A forced
				// pass without scaling arguments, or one made before the bitmap is valid, still
				// reloads the file.
				processArguments.m_ScaleOnly = force && scalingArguments != null && (m_ProcessingForm.OriginalBitmap() != null) && m_ProcessingForm.OriginalBitmap().IsValid;
				processArguments.m_ScalingArguments = scalingArguments;

				// The processor calls back into the container overload below with these arguments.
				return processor.Process(m_ProcessingForm.OriginalBitmap(), new ProcessImageDelegate(ProcessImage), processArguments, null);
			}

			return true;
		}

		public bool ProcessImage(ProcessImageContainer processImageContainer)
		{
			// Read and cleared together so only the first pass takes the thumbnail route.
			bool loadThumbnail = m_LoadThumbnail;

			m_LoadThumbnail = false;
			m_ProcessingForm.ProcessAfterScale(false);
			m_ProcessingForm.ProcessAfterMove(false);

			ProcessArguments processArguments = processImageContainer.m_ProcessingArguments as ProcessArguments;

			// Stored on the bitmap before any Load, so the OK handler saves exactly the settings
			// that were last rendered.
			m_ProcessingForm.OriginalBitmap().RawDevelopment().Assign(processArguments);

			// Two renders. First the thumbnail is fitted to the preview and stamped with the
			// warning overlay; then the full file is loaded, refitted and rendered again. A failed
			// update at either stage ends the pass with false.
			if (loadThumbnail)
			{
				m_ProcessingForm.OriginalBitmap().LoadThumbnail(m_FileName);
				processImageContainer.m_ScalingArguments = new ScalingArguments(m_ProcessingForm.OriginalBitmap(), m_ProcessingForm.QualityScaling());
				ImageManipulation.FitBitmap(m_ProcessingForm.PreviewWindow(), processImageContainer.m_ScalingArguments.m_SourceBitmap, ref processImageContainer.m_ScalingArguments.m_Width, ref processImageContainer.m_ScalingArguments.m_Height);
				m_ProcessingForm.ScaleBitmap(processImageContainer.m_ScalingArguments, true);

				processImageContainer.m_SourceBitmap = m_ProcessingForm.ScaledBitmap();

				// Skipped when scaling produced no bitmap.
				if (processImageContainer.m_SourceBitmap != null)
				{
					RenderThumbnailWarning(processImageContainer.m_SourceBitmap);
				}

				if (!m_ProcessingForm.UpdateProcessedBitmap(processImageContainer.m_SourceBitmap))
				{
					return false;
				}

				m_ProcessingForm.OriginalBitmap().Load(m_FileName);
				processImageContainer.m_ScalingArguments = new ScalingArguments(m_ProcessingForm.OriginalBitmap(), m_ProcessingForm.QualityScaling());
				ImageManipulation.FitBitmap(m_ProcessingForm.PreviewWindow(), processImageContainer.m_ScalingArguments.m_SourceBitmap, ref processImageContainer.m_ScalingArguments.m_Width, ref processImageContainer.m_ScalingArguments.m_Height);
				m_ProcessingForm.ScaleBitmap(processImageContainer.m_ScalingArguments, true);

				processImageContainer.m_SourceBitmap = m_ProcessingForm.ScaledBitmap();

				if (!m_ProcessingForm.UpdateProcessedBitmap(processImageContainer.m_SourceBitmap))
				{
					return false;
				}
			}
			else
			{
				// A scale-only pass reuses the bitmap already in memory.
				if (!processArguments.m_ScaleOnly)
				{
					// Make sure we have the entire bitmap loaded at this point
					m_ProcessingForm.OriginalBitmap().Load(m_FileName);
				}

				// Caller-supplied scaling is reused, but its source is repointed at the original
				// bitmap, which may have just been reloaded.
				if (processArguments.m_ScalingArguments != null)
				{
					processImageContainer.m_ScalingArguments = processArguments.m_ScalingArguments;
					processImageContainer.m_ScalingArguments.m_SourceBitmap = m_ProcessingForm.OriginalBitmap();
				}
				else
				{
					// Keeps the current scaled dimensions, so a settings change does not resize
					// the preview.
					processImageContainer.m_ScalingArguments = new ScalingArguments(m_ProcessingForm.OriginalBitmap(), m_ProcessingForm.ScaledWidth(), m_ProcessingForm.ScaledHeight(), m_ProcessingForm.QualityScaling());
				}

				// Only the first preview is fitted to the window; later passes keep whatever size
				// the user has scaled to.
				if (!m_Previewed)
				{
					ImageManipulation.FitBitmap(m_ProcessingForm.PreviewWindow(), processImageContainer.m_ScalingArguments.m_SourceBitmap, ref processImageContainer.m_ScalingArguments.m_Width, ref processImageContainer.m_ScalingArguments.m_Height);
				}

				m_ProcessingForm.ScaleBitmap(processImageContainer.m_ScalingArguments, !m_Previewed);

				processImageContainer.m_SourceBitmap = m_ProcessingForm.ScaledBitmap();

				if (!m_ProcessingForm.UpdateProcessedBitmap(processImageContainer.m_SourceBitmap))
				{
					return false;
				}
			}

			m_Previewed = true;

			// This callback may run off the UI thread, hence the marshalling inside.
			EnableScalingButtons();

			return true;
		}

		private void EnableScalingButtons()
		{
			// Off the owning thread, re-enter through Invoke so the toolbar is changed only on the
			// thread that owns the form.
			if (InvokeRequired)
			{
				Invoke(new EnableScalingButtonsDelegate(EnableScalingButtons));
			}
			else
			{
				m_ProcessingForm.Toolbar().Enabled = true;
			}
		}

		/// <summary>
		/// Stamps the workspace's thumbnail-preview image near the top centre of the given bitmap,
		/// 4 pixels down.
		/// </summary>
		private void RenderThumbnailWarning(GeBitmap bitmap)
		{
			GeBitmap thumbnailPreview = ImaginaWorkspace.Instance.ThumbnailPreview();

			int destX = m_DestinationPreview.Width / 2;
			int destY = 4;

			// Centres over the bitmap when it is narrower than the preview box. For example, a
			// preview 372 wide and a bitmap 300 wide give destX 150, and an overlay 100 wide then
			// moves it to 100.
			if (bitmap.Width < m_DestinationPreview.Width)
			{
				destX = bitmap.Width / 2;
			}

			destX -= thumbnailPreview.Width / 2;

			int width = bitmap.Width;
			int height = bitmap.Height;

			// Work out the average luminance of the bitmap first
			float luminance = 0;
			float divider = 0;

			// Samples every eighth pixel in each direction; a 100x50 bitmap gives 13 by 7, or 91
			// samples.
			for (int y = 0; y < height; y += 8)
			{
				for (int x = 0; x < width; x += 8)
				{
					luminance+= bitmap.Pixel(x, y).Luminance();

					++divider;
				}
			}

			// An empty bitmap yields no samples, so the division is skipped.
			if (divider > 0.0f)
			{
				luminance/= divider;
			}

			int x1;
			int y1;

			byte alpha;

			int pixelX;
			int pixelY;

			for (y1 = 0; y1 < thumbnailPreview.Height; ++y1)
			{
				for (x1 = 0; x1 < thumbnailPreview.Width; ++x1)
				{
					alpha = thumbnailPreview.Pixel(x1, y1).Alpha();

					// Fully transparent overlay pixels are left out, so only the overlay's shape
					// is drawn.
					if (alpha != 0)
					{
						alpha>>=1;

						pixelX = x1 + destX;
						pixelY = y1 + destY;

						// Clips the overlay to the bitmap. Because the tests are strict, targets
						// in row 0 or column 0 are also left untouched.
						if (pixelX > 0 && pixelY > 0 && pixelX < width && pixelY < height)
						{
							bitmap.Pixel(pixelX, pixelY, thumbnailPreview.Pixel(x1, y1));
						}
					}
				}
			}
		}

		private void m_Reset_Click(object sender, EventArgs e)
		{
			// The many control changes made by SetProperties are grouped between BlockProperties
			// and UnblockProperties.
			m_ProcessingForm.BlockProperties();

			// A default-constructed GeRawDevelopment supplies the defaults. m_WhiteBalanceColour
			// is not touched, so a chosen manual colour survives a reset.
			GeBitmap.GeRawDevelopment resetProperties = new GeBitmap.GeRawDevelopment();
			SetProperties(resetProperties);

			m_ProcessingForm.UnblockProperties();

			// One explicit pass renders the defaults once the controls are updated.
			m_ProcessingForm.ProcessImage(null, false);
		}

		private void m_GELevel_ValueChanged(object sender, EventArgs e)
		{
			// Label only; GetProperties applies the same mapping to build the real setting.
			float power = 1.0f;

			if (m_GELevel.Value != 0)
			{
				if (m_GELevel.Value > 0)
				{
					// With a Maximum of 100, a value of 100 gives 2.50 and 50 gives 1.75, shown
					// with a 0.57 correction.
					power = 1.0f + (float)m_GELevel.Value / (float)m_GELevel.Maximum * 1.5f;
				}
				else
				{
					// Negative values give the reciprocal: -100 gives 1/2.5 = 0.40, mirroring the
					// positive side.
					power = 1.0f / (1.0f + (float)m_GELevel.Value / (float)m_GELevel.Maximum * -1.5f);
				}
			}

			m_GELevel.Text = "Power " + power.ToString("F02") + " (" + (1.0f / power).ToString("F02") + " correction)";
		}

		private void m_HCSaturationSlider_ValueChanged(object sender, EventArgs e)
		{
			// The slider position as a fraction of Maximum, shown on a 16-bit scale. For example,
			// 100 of 200 is 0.5; times 65535 that is 32767.5, which Math.Round's default to-even
			// rule makes 32768. A value of 0 shows 0.
			m_HCSaturationSlider.Text = "Saturation Level " + (int)Math.Round((double)(((float)m_HCSaturationSlider.Value / (float)m_HCSaturationSlider.Maximum) * 65535.0f));
		}

		private void m_NRLevel_ValueChanged(object sender, EventArgs e)
		{
			m_NRLevel.Text = "Median Filter Iterations " + m_NRLevel.Value;
		}

		/// <summary>
		/// Pushes a settings object into the controls. Each radio group is an if chain, so a value
		/// that matches no branch leaves that group as it was. Slider values invert the mappings
		/// used by GetProperties.
		/// </summary>
		private void SetProperties(GeBitmap.GeRawDevelopment rawDevelopment)
		{
			// White balance
			if (rawDevelopment.WhiteBalanceMethod() == (int)GeBitmap.GeRawDevelopment.WhiteBalanceMethodEnum.Automatic)
			{
				m_WBAutomatic.Checked = true;
			}
			else if (rawDevelopment.WhiteBalanceMethod() == (int)GeBitmap.GeRawDevelopment.WhiteBalanceMethodEnum.None)
			{
				m_WBNone.Checked = true;
			}
			else if (rawDevelopment.WhiteBalanceMethod() == (int)GeBitmap.GeRawDevelopment.WhiteBalanceMethodEnum.Camera)
			{
				m_WBCamera.Checked = true;
			}
			else if (rawDevelopment.WhiteBalanceMethod() == (int)GeBitmap.GeRawDevelopment.WhiteBalanceMethodEnum.Derived)
			{
				m_WBDerived.Checked = true;
			}
			else if (rawDevelopment.WhiteBalanceMethod() == (int)GeBitmap.GeRawDevelopment.WhiteBalanceMethodEnum.Manual)
			{
				m_WBManual.Checked = true;
			}

			// Highlight control
			if (rawDevelopment.HighlightControlMethod() == (int)GeBitmap.GeRawDevelopment.HighlightControlMethodEnum.ClipToWhite)
			{
				m_HCClipToWhite.Checked = true;
			}
			else if (rawDevelopment.HighlightControlMethod() == (int)GeBitmap.GeRawDevelopment.HighlightControlMethodEnum.None)
			{
				m_HCNoClipping.Checked = true;
			}
			else if (rawDevelopment.HighlightControlMethod() == (int)GeBitmap.GeRawDevelopment.HighlightControlMethodEnum.BlendClippedToNearestUnclipped)
			{
				m_HCBlendClipped.Checked = true;
			}
			else if (rawDevelopment.HighlightControlMethod() == (int)GeBitmap.GeRawDevelopment.HighlightControlMethodEnum.ReconstructHighlightsFavouringWhite)
			{
				m_HCReconstructHighlightsWhite.Checked = true;
			}
			else if (rawDevelopment.HighlightControlMethod() == (int)GeBitmap.GeRawDevelopment.HighlightControlMethodEnum.ReconstructHighlightsFavouringAllColours)
			{
				m_HCReconstructHighlightsColours.Checked = true;
			}
			else if (rawDevelopment.HighlightControlMethod() == (int)GeBitmap.GeRawDevelopment.HighlightControlMethodEnum.ReconstructHighlightsWithoutFavour)
			{
				m_HCReconstructHighlightsNeither.Checked = true;
			}

			// Interpolation
			if (rawDevelopment.InterpolationMethod() == (int)GeBitmap.GeRawDevelopment.InterpolationMethodEnum.Automatic)
			{
				m_IAutomatic.Checked = true;
			}
			else if (rawDevelopment.InterpolationMethod() == (int)GeBitmap.GeRawDevelopment.InterpolationMethodEnum.BiLinear)
			{
				m_IBiLinear.Checked = true;
			}
			else if (rawDevelopment.InterpolationMethod() == (int)GeBitmap.GeRawDevelopment.InterpolationMethodEnum.VariableNumberOfGradients)
			{
				m_IVNG.Checked = true;
			}
			else if (rawDevelopment.InterpolationMethod() == (int)GeBitmap.GeRawDevelopment.InterpolationMethodEnum.PatternedPixelGrouping)
			{
				m_IPPG.Checked = true;
			}
			else if (rawDevelopment.InterpolationMethod() == (int)GeBitmap.GeRawDevelopment.InterpolationMethodEnum.AdaptiveHomogeneityDirected)
			{
				m_IAHD.Checked = true;
			}

			m_IInterpolateFourColours.Checked = rawDevelopment.FourColourInterpolation();

			// Output colour space
			if (rawDevelopment.OutputColourSpace() == (int)GeBitmap.GeRawDevelopment.OutputColourSpaceEnum.Raw)
			{
				m_OCSRawColour.Checked = true;
			}
			else if (rawDevelopment.OutputColourSpace() == (int)GeBitmap.GeRawDevelopment.OutputColourSpaceEnum.sRGBD65)
			{
				m_OCSsRGB.Checked = true;
			}
			else if (rawDevelopment.OutputColourSpace() == (int)GeBitmap.GeRawDevelopment.OutputColourSpaceEnum.AdobeRGBD65)
			{
				m_OCSAdobeRGB.Checked = true;
			}
			else if (rawDevelopment.OutputColourSpace() == (int)GeBitmap.GeRawDevelopment.OutputColourSpaceEnum.WideGamutRGBD65)
			{
				m_OCSWideGamutRGB.Checked = true;
			}
			else if (rawDevelopment.OutputColourSpace() == (int)GeBitmap.GeRawDevelopment.OutputColourSpaceEnum.KodakProPhotoD65)
			{
				m_OCSKodakProPhoto.Checked = true;
			}
			else if (rawDevelopment.OutputColourSpace() == (int)GeBitmap.GeRawDevelopment.OutputColourSpaceEnum.CIEXYZ1931)
			{
				m_OCSXYZ.Checked = true;
			}

			// Gamma encoding
			float gammaEncoding = rawDevelopment.GammaEncoding();

			// Inverse of the GetProperties mapping. With a Maximum of 100, 2.2 gives
			// (2.2-1)/1.5*100 = 80; 0.5 is first inverted to 2.0 and gives -67.
			if (gammaEncoding >= 1.0f)
			{
				m_GELevel.Value = (int)Math.Round((double)((gammaEncoding - 1.0f) / 1.5f * m_GELevel.Maximum));
			}
			else
			{
				gammaEncoding = 1.0f / gammaEncoding;

				m_GELevel.Value = -(int)Math.Round((double)((gammaEncoding - 1.0f) / 1.5f * m_GELevel.Maximum));
			}

			// Toe slope 0..20 maps onto 0..Maximum; 10 gives 100 of 200.
			m_TSLevel.Value = (int)Math.Round((double)(rawDevelopment.ToeSlope() / 20.0f * m_TSLevel.Maximum));

			// Noise reduction
			m_NRLevel.Value = rawDevelopment.NoiseReductionPasses();

			// Wavelet denoising
			m_WDLevel.Value = rawDevelopment.WaveletDenoising();

			// Highlight saturation
			m_HCSaturationSlider.Value = (int)Math.Round((double)(rawDevelopment.HighlightSaturationPoint() * (float)m_HCSaturationSlider.Maximum));

			// Exposure
			if (rawDevelopment.ExposureMethod() == GeBitmap.GeExposureMethod.EXPOSURE_CLAMP)
			{
				m_EMNone.Checked = true;
			}
			else if (rawDevelopment.ExposureMethod() == GeBitmap.GeExposureMethod.EXPOSURE_NORMALISE)
			{
				m_EMNormalise.Checked = true;
			}
			else if (rawDevelopment.ExposureMethod() == GeBitmap.GeExposureMethod.EXPOSURE_PHOTORECEPTOR_PHYSIOLOGY)
			{
				m_EMPhotoreceptorPhysiology.Checked = true;
			}
			else if (rawDevelopment.ExposureMethod() == GeBitmap.GeExposureMethod.EXPOSURE_NON_LINEAR_MASK)
			{
				m_EMNonLinearMasking.Checked = true;
			}

			// Brightness is stored as a fraction of Maximum; with a Maximum of 100, 0.25 gives 25.
			m_EMBrightness.Value = (int)Math.Round((double)(rawDevelopment.ExposureBrightness() * m_EMBrightness.Maximum));
		}

		/// <summary>
		/// Reads the controls into a settings object. A radio group with nothing checked leaves
		/// that setting as the target already had it.
		/// </summary>
		private void GetProperties(GeBitmap.GeRawDevelopment rawDevelopment)
		{
			// White balance
			rawDevelopment.WhiteBalanceColour(m_WhiteBalanceColour);

			if (m_WBAutomatic.Checked)
			{
				rawDevelopment.WhiteBalanceMethod((int)GeBitmap.GeRawDevelopment.WhiteBalanceMethodEnum.Automatic);
			}
			else if (m_WBNone.Checked)
			{
				rawDevelopment.WhiteBalanceMethod((int)GeBitmap.GeRawDevelopment.WhiteBalanceMethodEnum.None);
			}
			else if (m_WBCamera.Checked)
			{
				rawDevelopment.WhiteBalanceMethod((int)GeBitmap.GeRawDevelopment.WhiteBalanceMethodEnum.Camera);
			}
			else if (m_WBDerived.Checked)
			{
				rawDevelopment.WhiteBalanceMethod((int)GeBitmap.GeRawDevelopment.WhiteBalanceMethodEnum.Derived);
			}
			else if (m_WBManual.Checked)
			{
				rawDevelopment.WhiteBalanceMethod((int)GeBitmap.GeRawDevelopment.WhiteBalanceMethodEnum.Manual);
			}

			// Highlight control
			if (m_HCNoClipping.Checked)
			{
				rawDevelopment.HighlightControlMethod((int)GeBitmap.GeRawDevelopment.HighlightControlMethodEnum.None);
			}
			else if (m_HCClipToWhite.Checked)
			{
				rawDevelopment.HighlightControlMethod((int)GeBitmap.GeRawDevelopment.HighlightControlMethodEnum.ClipToWhite);
			}
			else if (m_HCBlendClipped.Checked)
			{
				rawDevelopment.HighlightControlMethod((int)GeBitmap.GeRawDevelopment.HighlightControlMethodEnum.BlendClippedToNearestUnclipped);
			}
			else if (m_HCReconstructHighlightsWhite.Checked)
			{
				rawDevelopment.HighlightControlMethod((int)GeBitmap.GeRawDevelopment.HighlightControlMethodEnum.ReconstructHighlightsFavouringWhite);
			}
			else if (m_HCReconstructHighlightsColours.Checked)
			{
				rawDevelopment.HighlightControlMethod((int)GeBitmap.GeRawDevelopment.HighlightControlMethodEnum.ReconstructHighlightsFavouringAllColours);
			}
			else if (m_HCReconstructHighlightsNeither.Checked)
			{
				rawDevelopment.HighlightControlMethod((int)GeBitmap.GeRawDevelopment.HighlightControlMethodEnum.ReconstructHighlightsWithoutFavour);
			}

			// Interpolation
			if (m_IAutomatic.Checked)
			{
				rawDevelopment.InterpolationMethod((int)GeBitmap.GeRawDevelopment.InterpolationMethodEnum.Automatic);
			}
			else if (m_IBiLinear.Checked)
			{
				rawDevelopment.InterpolationMethod((int)GeBitmap.GeRawDevelopment.InterpolationMethodEnum.BiLinear);
			}
			else if (m_IVNG.Checked)
			{
				rawDevelopment.InterpolationMethod((int)GeBitmap.GeRawDevelopment.InterpolationMethodEnum.VariableNumberOfGradients);
			}
			else if (m_IPPG.Checked)
			{
				rawDevelopment.InterpolationMethod((int)GeBitmap.GeRawDevelopment.InterpolationMethodEnum.PatternedPixelGrouping);
			}
			else if (m_IAHD.Checked)
			{
				rawDevelopment.InterpolationMethod((int)GeBitmap.GeRawDevelopment.InterpolationMethodEnum.AdaptiveHomogeneityDirected);
			}

			rawDevelopment.FourColourInterpolation(m_IInterpolateFourColours.Checked);

			// Output colour space
			if (m_OCSRawColour.Checked)
			{
				rawDevelopment.OutputColourSpace((int)GeBitmap.GeRawDevelopment.OutputColourSpaceEnum.Raw);
			}
			else if (m_OCSsRGB.Checked)
			{
				rawDevelopment.OutputColourSpace((int)GeBitmap.GeRawDevelopment.OutputColourSpaceEnum.sRGBD65);
			}
			else if (m_OCSAdobeRGB.Checked)
			{
				rawDevelopment.OutputColourSpace((int)GeBitmap.GeRawDevelopment.OutputColourSpaceEnum.AdobeRGBD65);
			}
			else if (m_OCSWideGamutRGB.Checked)
			{
				rawDevelopment.OutputColourSpace((int)GeBitmap.GeRawDevelopment.OutputColourSpaceEnum.WideGamutRGBD65);
			}
			else if (m_OCSKodakProPhoto.Checked)
			{
				rawDevelopment.OutputColourSpace((int)GeBitmap.GeRawDevelopment.OutputColourSpaceEnum.KodakProPhotoD65);
			}
			else if (m_OCSXYZ.Checked)
			{
				rawDevelopment.OutputColourSpace((int)GeBitmap.GeRawDevelopment.OutputColourSpaceEnum.CIEXYZ1931);
			}

			// Gamma encoding
			float gammaEncoding = 1.0f;

			// Zero falls through to the else branch, where it yields exactly 1.0.
			if (m_GELevel.Value > 0)
			{
				gammaEncoding = 1.0f + ((float)m_GELevel.Value / (float)m_GELevel.Maximum * 1.5f);
			}
			else
			{
				gammaEncoding = 1.0f / (1.0f + ((float)m_GELevel.Value / (float)m_GELevel.Maximum * -1.5f));
			}

			rawDevelopment.GammaEncoding(gammaEncoding);

			// Same 0..20 scale as m_TSLevel_ValueChanged; 50 of 200 gives 5.
			float toeSlope = ((float)m_TSLevel.Value / (float)m_TSLevel.Maximum) * 20.0f;
			rawDevelopment.ToeSlope(toeSlope);
			rawDevelopment.NoiseReductionPasses(m_NRLevel.Value);
			rawDevelopment.WaveletDenoising(m_WDLevel.Value);
			// Stored as a 0..1 fraction of the slider range; 0 is passed through unchanged.
			rawDevelopment.HighlightSaturationPoint((float)m_HCSaturationSlider.Value / (float)m_HCSaturationSlider.Maximum);

			// Exposure
			if (m_EMNone.Checked)
			{
				rawDevelopment.ExposureMethod(GeBitmap.GeExposureMethod.EXPOSURE_CLAMP);
			}
			else if (m_EMNormalise.Checked)
			{
				rawDevelopment.ExposureMethod(GeBitmap.GeExposureMethod.EXPOSURE_NORMALISE);
			}
			else if (m_EMPhotoreceptorPhysiology.Checked)
			{
				rawDevelopment.ExposureMethod(GeBitmap.GeExposureMethod.EXPOSURE_PHOTORECEPTOR_PHYSIOLOGY);
			}
			else if (m_EMNonLinearMasking.Checked)
			{
				rawDevelopment.ExposureMethod(GeBitmap.GeExposureMethod.EXPOSURE_NON_LINEAR_MASK);
			}

			// Ranges from Minimum/Maximum to 1, with 0 meaning no adjustment.
			rawDevelopment.ExposureBrightness((float)m_EMBrightness.Value / (float)m_EMBrightness.Maximum);
		}

		/// <summary>
		/// Each Description handler is wired to MouseHover on a group panel and its controls, and
		/// replaces the help panel's text. This one repeats the text the designer sets at start.
		/// </summary>
		private void WhiteBalanceDescription(object sender, EventArgs e)
		{
			m_HelpText.Text = "Choose how you want white balance to be corrected from the raw image to the developed image. The Automatic option will usually get this right for you, but if that fails then you can specify exactly which method it should use here.";
		}

		private void HighlightControlDescription(object sender, EventArgs e)
		{
			m_HelpText.Text = "Highlights that go outside of the camera's numerical range, especially after white balance has been applied, can often discolour the image. You can correct this discolouration by using one of the highlight correction methods here.";
		}

		private void InterpolationDescription(object sender, EventArgs e)
		{
			m_HelpText.Text = "Interpolation is performed upon the image after white balance correction and is done as part of demosaicing the image. This amalgamates the difference in resolution between the luminance and the chroma, where the luminance is typically recorded at double the resolution of the chroma. You can select how this interpolation is performed here, although the Automatic setting will normally do this correctly for optimal results.";
		}

		private void NoiseReductionDescription(object sender, EventArgs e)
		{
			m_HelpText.Text = "Edge artifacts can sometimes be observed after the image has been demosaiced and noise reduction can help to reduce the effect that they have upon your image.";
		}

		private void ColourSpaceDescription(object sender, EventArgs e)
		{
			m_HelpText.Text = "The colours that are output are expressed in some kind of colour space. You will almost always want to use the sRGB colour space for anything but the most specialist work where your workflow requires a different colour space. If this is the case, then choose the colour space you require for the output here.";
		}

		private void GammaEncodingDescription(object sender, EventArgs e)
		{
			m_HelpText.Text = "Raw images normally have a linear colour scale that reflects the linear nature of the CCD used in the camera. Most of the time, this linear scale will need to be adjusted to compensate for the scale of the equipment on which it will eventually be rendered. For instance, you will usually want to encode your images with a gamma level of 2.,2 in order to compensate for the gamma level that most PC monitors exhibit (in general this will be 2.2 for CRT monitors and 2.5 for LCD monitors). In some cases though you will want your image to retain a linear colour scale to fit in with your workflow method, in which case you should choose a gamma level of 1.";
		}

		private void ExposureDescription(object sender, EventArgs e)
		{
			m_HelpText.Text = "For raw images that are stored in high-dynamic-range, some special exposure control can sometimes be required. Almost all cameras currently available will not require any kind of exposure and you can therefore set the exposure method to none. For images shot with specialist equipmment you can choose an alternative exposure method here, and photoreceptor physiology is often the best in this case. You can then alter the brightness to fine-tune the exposure results.";
		}

		private void m_WBChooseColour_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			ColorDialog color = new ColorDialog();
			// Seeds the dialog from the original bitmap's stored white balance, scaled from 0..1
			// to 0..255 and truncated, so 0.5 gives 127.
			GeRGBAHDR whiteBalance = m_ProcessingForm.OriginalBitmap().RawDevelopment().WhiteBalanceColour();
			color.Color = Color.FromArgb((int)(whiteBalance.Red() * 255.0f), (int)(whiteBalance.Green() * 255.0f), (int)(whiteBalance.Blue() * 255.0f));
			color.AllowFullOpen = true;
			color.AnyColor = true;
			color.FullOpen = true;

			if (color.ShowDialog(this) == DialogResult.OK)
			{
				// Choosing a colour switches the group to Manual. The colour goes into
				// m_WhiteBalanceColour so the next GatherArguments picks it up, and then one pass
				// runs.
				m_WBManual.Checked = true;

				// Back to 0..1 with alpha 1; 127 gives about 0.498.
				m_WhiteBalanceColour = new GeRGBAHDR((float)color.Color.R / 255.0f, (float)color.Color.G / 255.0f, (float)color.Color.B / 255.0f, 1.0f);

				m_ProcessingForm.ProcessImage(null, false);
			}
		}

		/// <summary>
		/// Only the output colour space and exposure panels are hidden in basic mode; their
		/// settings still go into every argument set.
		/// </summary>
		private void m_Advanced_Click(object sender, EventArgs e)
		{
			m_UsingAdvancedControls = !m_UsingAdvancedControls;

			m_Advanced.Text = m_UsingAdvancedControls ? "Basic" : "Advanced";

			m_OutputColourSpace.Visible = m_UsingAdvancedControls;
			m_ExposureMethod.Visible = m_UsingAdvancedControls;
		}

		private void ImageDevelopment_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Set only by the Cancel handler, so OK and other closes skip this block.
			if (m_CancelledBitmap != null)
			{
				// The cancelled bitmap's contents are destroyed first. For a menu launch, its
				// saved settings are then put back and, when requested, the file is reloaded under
				// them.
				m_CancelledBitmap.Destroy();
			
				if (m_FromMenu)
				{
					m_CancelledBitmap.RawDevelopment().Assign(m_RawDevelopment);

					if (m_RestoreOnCancel)
					{
						m_CancelledBitmap.Load(m_FileName);
					}
				}

				m_CancelledBitmap = null;
			}

			// Both references are released as the dialog closes.
			m_LastArguments = null;
			m_RawDevelopment = null;
		}

		private void m_WDLevel_ValueChanged(object sender, EventArgs e)
		{
			// Label only; GetProperties passes the raw slider value on as the denoising level.
			m_WDLevel.Text = "Wavelet Denoising Level " + m_WDLevel.Value;
		}

		private void m_TSLevel_ValueChanged(object sender, EventArgs e)
		{
			// Label only; for example, 100 of 200 shows 10.00.
			float toeSlope = ((float)m_TSLevel.Value / (float)m_TSLevel.Maximum) * 20.0f;
			m_TSLevel.Text = "Toe Slope " + toeSlope.ToString("F02");
		}
	}
}
