/*
 * Records one camera's video and audio to files. Incoming frames and audio chunks go into two
 * concurrent queues that are trimmed to a rolling buffer window, and a periodic doAutoRecording
 * call decides whether to start, stop or take a snapshot. StartSaving runs VideoRecord on a
 * background task, which opens an FFmpeg writer and drains both queues on two worker tasks until
 * StopSaving sets IsStopWrite. The finished temporary "_no.mp4" file is then copied to its final
 * name, added to the camera's file list and possibly queued for FTP upload. In record mode,
 * ImageRecord saves a single JPEG instead.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Threading;
using System.Threading.Tasks;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using SecCamSystem.Controls;
using SecCamSystem.Resources;
using SecCamSystem.ViewModels;
using SecCamSystem.Properties;
using TALRORO.Common.Util;
using AForge.Video.FFMPEG;
using System.Diagnostics;
using TALRORO.Common;

namespace SecCamSystem.AppCode
{
	public class Recorder
	{
		/// <summary>
		/// Read from the "RecordTime" setting, falling back to 120 when missing or unparsable;
		/// StopSaving treats it as seconds.
		/// </summary>
		public static double MaxRecordtime = StringUtil.StrToDouble(DictUtil.GetValue("RecordTime"), 120);
		/// <summary>
		/// "RecordSize" is in megabytes and is converted to bytes here, so the default 2 gives
		/// 2,097,152; doAutoRecording stops once recordedsize passes five times this value.
		/// </summary>
		public static long MaxRecordSize = StringUtil.StrToLong(DictUtil.GetValue("RecordSize"), 2) * 1024 * 1024;

		/// <summary>
		/// Gets an indication whether the recorder is now saving videos to file.
		/// </summary>
		public bool IsRecording {
			get {
				return isRecording;
			}
		}
		/// <summary>
		/// Shared stop flag polled by the audio and video writer loops in VideoRecord. VideoRecord
		/// and ImageRecord clear it and StopSaving sets it, so it must be true before the writer
		/// tasks can finish.
		/// </summary>
		public bool IsStopWrite=true;
		public string videoPath = "";
		private string imagePath = "";
		/// <summary>
		/// Reset to MinValue at the start of each video so writeVideoFrame takes the first written
		/// frame as time zero; it is also stored as CreatedDateTicks in file-list entries.
		/// </summary>
		private DateTime firstFrameTime = DateTime.MinValue;//每段视频的第一帧时间戳，用于让视频帧时间和音频同步
		private const string CODECEXTENSION = ".mp4";
		private CameraWindow cameraWindow;
		private bool isLocalRecorder;
		/// <summary>
		/// Chosen in the constructor from either the local or the normal recorder settings;
		/// supplies frame rate, record size, profile and snapshot frequency.
		/// </summary>
		private objectsCameraRecorder cameraRecorder;
		/// <summary>
		/// Filled by CameraNewFrame and AudioNewFrame and emptied by the writer tasks in
		/// VideoRecord; items are disposed when they are written or trimmed as stale.
		/// </summary>
		private ConcurrentQueue<FrameAction> _videoWriterBuffer = new ConcurrentQueue<FrameAction>();
		private ConcurrentQueue<AudioAction> _audioWriterBuffer = new ConcurrentQueue<AudioAction>();
		public CameraWindow CameraControl;
		/// <summary>
		/// Next time a frame is accepted in video mode; CameraNewFrame advances it by one frame
		/// interval per accepted frame.
		/// </summary>
		DateTime nextframeTime = System.DateTime.Now;

		public Recorder(CameraWindow cw, bool islocalRecorder)
		{
			cameraWindow = cw;
			isLocalRecorder = islocalRecorder;
			// A Recorder is bound to one recorder configuration for its whole life, so a camera
			// with both kinds needs two instances.
			cameraRecorder = islocalRecorder ? cameraWindow.Camobject.localRecorder : cameraWindow.Camobject.recorder;
		}

		/// <summary>
		/// Drops everything still buffered, for example before the next recording should start
		/// without old pre-roll frames.
		/// </summary>
		public void ClearBuffer() {
			ConcurrentQueueUtil.ClearQueue(_videoWriterBuffer);
			ConcurrentQueueUtil.ClearQueue(_audioWriterBuffer);
		}

		/// <summary>
		/// Set by VideoRecord while a file is being written, and by StartSaving when an earlier
		/// task is still running. It is cleared in the finally blocks of both record methods and in
		/// StopSaving.
		/// </summary>
		private bool isRecording;
		private DateTime _recordingStartTime;
		private long recordedsize;
		/// <summary>
		/// Whole seconds between the first and the latest written frame, kept by writeVideoFrame.
		/// It gates the time limit in doAutoRecording, and a value of 0 after VideoRecord means the
		/// file is discarded.
		/// </summary>
		int videoSeconds;
		private Task _recordingTask;
		public void CameraNewFrame(SafeBitmap safeBitmap) {
			try
			{
				// In video mode, frames are throttled to the recorder frame rate. With a framerate
				// of 25, minwaittime is 40 ms, so a frame arriving before nextframeTime is
				// disposed and dropped. In record mode every frame is queued, because ImageRecord
				// only needs the queue to be non-empty.
				if (!cameraWindow.Camobject.detector.recordmode)
				{
					double minwaittime = 1000.0 / this.cameraRecorder.framerate;
					if (System.DateTime.Now < nextframeTime)
					{
						if (DateTimeUtil.TotalSceondMoreThan(2, nextframeTime))
						{
							nextframeTime = System.DateTime.Now;
						}

						safeBitmap.Dispose();

						return;
					}
					else
						nextframeTime = nextframeTime.AddMilliseconds(minwaittime);
					int w = cameraRecorder.recordWidth;
					int h = cameraRecorder.recordHeight;
					if (w == 0 || h == 0)
						VMData.GetVideoSize(cameraRecorder.profile, out w, out h);
					// Stale frames are trimmed before each enqueue so the queue holds roughly
					// BUFFERSECONDS of pre-roll.
					DiscardVideoFrames();
					_videoWriterBuffer.Enqueue(new FrameAction(safeBitmap, DateTime.Now));
				}
				else {
					DiscardVideoFrames();
					_videoWriterBuffer.Enqueue(new FrameAction(safeBitmap, DateTime.Now));
				}

				// Accepted frames are also written to the live writer while it is open. Without an
				// audio source, or with audio recording off, a zero-length audio buffer is
				// written; the pinned pointer refers to an empty array.
				if (cameraWindow.Writerlive != null && cameraWindow.Writerlive.IsOpen)
				{
					safeBitmap.LockandExecute(new Action(() =>
					{
						cameraWindow.Writerlive.WriteVideoFrame((Bitmap)safeBitmap.Bitmap);
					}));


					if (cameraWindow.VolumeControl == null
						|| cameraWindow.VolumeControl.AudioSource == null
						|| !cameraWindow.Camobject.settings.RecordAudio)
					{
						int size = 0;
						unsafe
						{
							fixed (byte* p = new byte[size])
							{
								cameraWindow.Writerlive.WriteAudio(p, size);
							}
						}
					}
				}
				else if (cameraWindow.Writerlive != null)
				{
					cameraWindow.Writerlive.Close();
					cameraWindow.Writerlive = null;
				}
			}
			catch (Exception ex) {
				LogUtil.LogError(ex, 300, ref lastLogRecordTime);
			}
		}

		/// <summary>
		/// Audio is buffered only in video mode. In record mode the chunk is neither queued nor
		/// disposed here.
		/// </summary>
		public void AudioNewFrame(AudioAction audio)
		{
			if (!cameraWindow.Camobject.detector.recordmode)
			{
				DiscardAudioFrames(_audioWriterBuffer);
				_audioWriterBuffer.Enqueue(audio);
			}
		}

		/// <summary>
		/// Does nothing while five or fewer chunks are queued; otherwise it dequeues and disposes
		/// chunks from the head while the head is older than BUFFERSECONDS. The bound is re-read
		/// after each removal, so with 10 stale chunks the loop stops at i=5, Count=5 after
		/// removing five.
		/// </summary>
		private void DiscardAudioFrames(ConcurrentQueue<AudioAction> _audioBuffer)
		{
			if (_audioBuffer.Count <= 5)
				return;
			for (int i = 0; i < _audioBuffer.Count; i++)
			{
				AudioAction audio;
				_audioBuffer.TryPeek(out audio);
				if (audio == null || !DateTimeUtil.TotalSceondMoreThan(MainForm.BUFFERSECONDS, audio.TimeStamp))
					break;
				_audioBuffer.TryDequeue(out audio);
				audio.Dispose();
			}
		}

		/// <summary>
		/// The first pass peeks only the head, so discardCount becomes the full Count when the head
		/// is stale and 0 otherwise. The second pass dequeues and disposes from the head and
		/// rechecks each new head's age, so only frames older than BUFFERSECONDS are dropped.
		/// </summary>
		private void DiscardVideoFrames()
		{
			if (_videoWriterBuffer.Count <= 5)
				return;
			int discardCount = 0;
			for (int i = 0; i < _videoWriterBuffer.Count; i++)
			{
				FrameAction fa;
				_videoWriterBuffer.TryPeek(out fa);
				if (fa == null || !DateTimeUtil.TotalSceondMoreThan(MainForm.BUFFERSECONDS, fa.Timestamp))
					break;
				discardCount++;
			}
			for (int i = 0; i < discardCount; i++)
			{
				FrameAction fa;
				_videoWriterBuffer.TryPeek(out fa);
				if (fa == null || !DateTimeUtil.TotalSceondMoreThan(MainForm.BUFFERSECONDS, fa.Timestamp))
					break;
				if (_videoWriterBuffer.TryDequeue(out fa) && fa != null)
					fa.Dispose();
			}
		}

		public void doAutoRecording()
		{
			// Acts only when a detector counter is positive or the file list is non-empty. While
			// recording it checks the stop limits; otherwise it decides whether to start a video
			// or take a snapshot.
			if (cameraWindow.Camobject.detector.num1 > 0
				|| cameraWindow.Camobject.detector.num2 > 0
				|| cameraWindow.FileList.Count > 0
				|| cameraWindow.Camobject.detector.videototalcount > 0)
			{
				//record
				if (this.isRecording)
				{
					// With the default RecordSize of 2, the limit is 5 × 2,097,152 = 10,485,760
					// bytes.
					var overVolumn = recordedsize > Recorder.MaxRecordSize * 5;
					var timeToStop = DateTimeUtil.TotalSceondMoreThan(cameraWindow.Camobject.recorder.MaxRecordtime, _recordingStartTime);
					var videoExceedTime = videoSeconds >= cameraWindow.Camobject.recorder.MaxRecordtime;
					if (isLocalRecorder)
					{
						// A local recorder ignores the size limit and is allowed an extra
						// BUFFERSECONDS of wall-clock time.
						overVolumn = false;
						timeToStop = DateTimeUtil.TotalSceondMoreThan(cameraWindow.Camobject.recorder.MaxRecordtime + MainForm.BUFFERSECONDS, _recordingStartTime);
					}
					// & binds tighter than ||. Recording stops when the size limit is passed, or
					// when the wall-clock time since the first buffered frame has passed
					// MaxRecordtime and the encoded duration has also reached it.
					var needStop = overVolumn || timeToStop & videoExceedTime;
					if (!cameraWindow.IsEnableRecord || needStop)
					{
						StopSaving();
						// A limit of exactly 5 seconds applies to one recording only; after
						// stopping, it is replaced by the RecordTime setting, with 60 as the
						// default.
						if (cameraWindow.Camobject.recorder.MaxRecordtime == 5)
						{
							cameraWindow.Camobject.recorder.MaxRecordtime = StringUtil.StrToInt(DictUtil.GetValue("RecordTime"), 60);
						}
					}
				}
				else
				{
					if (cameraWindow.Camera != null && cameraWindow.Camobject != null)
					{
						// Starts when detection-triggered recording is off, when recording without
						// motion is on, or when frequency is at least 300000 ms. In detection mode
						// it also starts on video or audio motion, or when both last-motion times
						// are over an hour old; this matches the Periodical_ naming in
						// VideoRecord.
						if (!cameraWindow.Camobject.detector.recordondetect || cameraWindow.Camobject.detector.recordwithoutmotion || cameraRecorder.frequency >= 300000 || (cameraWindow.Camobject.detector.recordondetect && (cameraWindow.Camera.MotionDetected || cameraWindow.AudioMotion || System.DateTime.Now.Subtract(cameraWindow.Camobject.detector.LastMotionDetectedTime).TotalHours > 1 && System.DateTime.Now.Subtract(cameraWindow.Camobject.detector.LastAudioMotiontime).TotalHours > 1)))
						{
							if (!cameraWindow.Camobject.detector.recordmode)
							{
								// With an upload period above 60 s and RTSP local recording
								// enabled, a new video starts only after uploadfrequency seconds
								// since the last start, and only while uploading is on and not
								// stopped.
								if (cameraWindow.Camobject.detector.uploadfrequency > 60 && cameraWindow.Camobject.settings.IsSupportLocalRecording && cameraWindow.Camobject.settings.IsEnableRTSPLocalRecord)
								{
									if (DateTimeUtil.TotalSceondMoreThan(cameraWindow.Camobject.detector.uploadfrequency, lastrecordTime)
										&& !cameraWindow.Camobject.detector.stopupload
										&& cameraWindow.Camobject.detector.uploadfile)
									{
										StartSaving();
									}
								}
								else
								{
									StartSaving();
								}
							}
							else
							{
								// In record mode a snapshot is taken every
								// cameraRecorder.frequency milliseconds, counted from the previous
								// snapshot.
								if (DateTimeUtil.TotalMillSceondsMoreThan(cameraRecorder.frequency, lastRecordTime) && cameraWindow.IsEnableRecord)
								{
									ImageRecord();
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// 开始保存视频
		/// </summary>
		public bool StartSaving() {
			try {
				// Returns false without starting while already recording, while recording is
				// disabled, or while a low-disk stop message is set.
				if (isRecording || !cameraWindow.IsEnableRecord || !string.IsNullOrEmpty(MainForm.StopRecNotEnoughSpace))
					return false;
				if (cameraWindow.Camera == null || !cameraWindow.Camera.IsConnected)
					return false;
				// A task that is still running is flagged as recording, so the next
				// doAutoRecording call takes the stop branch instead of starting another.
				if (_recordingTask != null && _recordingTask.Status == TaskStatus.Running) {
					isRecording = true;
					return false;
				}
				// The assignment stores the folder helper's error text for display elsewhere; an
				// empty string means the cache folder exists.
				if ((MainForm.StopRecCacheFolderNotExist = MainForm.FindAndCreateFolder(cameraWindow.VideoCacheFolder)) != "")
					return false;
				recordedsize = 0L;

				// The start time for upload pacing is set inside the task. The thread name is set
				// only once, because pool threads are reused.
				_recordingTask = Task.Factory.StartNew(() => {
					lastrecordTime = System.DateTime.Now;
					if (Thread.CurrentThread.Name == null)
						Thread.CurrentThread.Name = "Recording Thread (" + cameraWindow.Camobject.name + " isNormalRecorder=)" + (!isLocalRecorder).ToString();
					VideoRecord();
				});
				return true;
			}
			catch (Exception ex) {
				LogUtil.LogError(ex);
				return false;
			}
		}

		private void ImageRecord()
		{
			// Writes one JPEG of the painted frame to ImageCacheFolder under date\HH-00-00\ (hour
			// 14 gives "14-00-00"), named with a millisecond timestamp and an Alarm_ or
			// Periodical_ prefix. It then registers the image.
			IsStopWrite = false;
			string previewImage="";
			try
			{
				bool needUpload = false;
				string cameraVideoImageFolder = cameraWindow.ImageCacheFolder;
				if (_videoWriterBuffer == null || _videoWriterBuffer.Count == 0)
				{
					return;
				}
                if (cameraWindow.paintFrame == null)
                {
                    return;
                }
                DateTime firstframetime = System.DateTime.Now;
				firstFrameTime = firstframetime;
                string fn = firstframetime.ToString("yyyy-MM-dd_HH-mm-ss.fff");
                string folderhour = firstframetime.ToString("HH");
                folderhour += "-00-00";

                if (cameraWindow.Camera.MotionDetected)
                {
                    fn = "Alarm_" + fn;
                }
                else if (cameraWindow.Camobject.detector.recordondetect)
                {
                    // The Periodical_ prefix is used only when both motion timestamps are over an
                    // hour old. Resetting them to now keeps the next periodical capture at least
                    // an hour away.
                    if (System.DateTime.Now.Subtract(cameraWindow.Camobject.detector.LastMotionDetectedTime).TotalHours > 1)
                    {
                        if (System.DateTime.Now.Subtract(cameraWindow.Camobject.detector.LastAudioMotiontime).TotalHours > 1)
                        {
                            fn = "Periodical_" + fn;
                            cameraWindow.Camobject.detector.LastMotionDetectedTime = System.DateTime.Now;
                            cameraWindow.Camobject.detector.LastAudioMotiontime = System.DateTime.Now;
                        }
                    }
                }

                string filebaseName = firstframetime.ToString("yyyy-MM-dd") + "\\" + folderhour + "\\" + fn;
				
				imagePath = cameraVideoImageFolder + filebaseName + ".jpg";
				MainForm.CreatFileFolder(imagePath);

				lastRecordTime = DateTime.Now;
                try {
                    // The frame is resized to the recorder's record size under the bitmap lock, so
                    // it is not read while the camera updates it.
                    int width = (int)cameraRecorder.recordWidth;
                    int height = (int)cameraRecorder.recordHeight;
                    float destWdith = width;
                    float dstHeight = height;
                    SafeBitmap frame = cameraWindow.paintFrame;
                    frame.LockandExecute(new Action(() =>
					{
						ImageUtil.ImageResize(frame.Bitmap, StringUtil.StrToInt(destWdith, 0),
                                  StringUtil.StrToInt(dstHeight, 0)).Save(imagePath, MainForm.Encoder, MainForm.EncoderParams);
						previewImage = imagePath;
					}));
                } catch (Exception ex) {
                    LogUtil.LogError(ex);
                }

				// A failed save has already been logged above; without the file there is nothing
				// to register.
				if (!File.Exists(imagePath)) {

                    return;
                }
                

                if (!needUpload && !cameraWindow.IsDeleted)
				{
					try
					{
						// The path relative to the cache folder serves as the file-list key and
						// the stored FileName.
						string name = imagePath.Replace(cameraVideoImageFolder, "");

						bool isNewfile = saveAndUploadNewRecordImage(imagePath, name);
					}
					catch (Exception ex)
					{
						LogUtil.LogError(ex);
					}
				}

			}

			catch (OutOfMemoryException mex)
			{
				// Out-of-memory is recorded for the memory manager and rethrown; the finally block
				// still clears isRecording.
				OutOfMemoryManager.SetLastStatus(true);
				throw mex;
			}
			catch (Exception ex)
			{
				LogUtil.LogError(ex);
			}
			finally {
				isRecording = false;
			}
		}
		private void VideoRecord()
		{
			IsStopWrite = false;
			
				// Runs on the recording task until StopSaving sets IsStopWrite. One task drains
				// audio and one drains video into a shared writer. The thumbnail, the final copy
				// and registration follow only after both tasks end.
				VideoFileWriter Writer;
			bool  isMotion = false;

			try
			{
				isRecording = true;

				DateTime firstframetime = System.DateTime.Now;
				string fn = firstframetime.ToString("yyyy-MM-dd_HH-mm-ss");

				isMotion = false;
				// The prefix is chosen in order: video motion, then audio motion, then periodical.
				// isMotion also disables the motion check in the video loop.
				if (cameraWindow.Camera.MotionDetected)
				{
					fn = "Alarm_motion_" + fn;
					isMotion = true;
				}
				else if (cameraWindow.AudioMotion)
				{
					fn = "Alarm_audio_" + fn;
					isMotion = true;
				}
				else if (cameraWindow.Camobject.detector.recordondetect)
				{
					if (System.DateTime.Now.Subtract(cameraWindow.Camobject.detector.LastMotionDetectedTime).TotalHours > 1)
					{
						if (System.DateTime.Now.Subtract(cameraWindow.Camobject.detector.LastAudioMotiontime).TotalHours > 1)
						{ 
							fn = "Periodical_" + fn;
							cameraWindow.Camobject.detector.LastMotionDetectedTime = System.DateTime.Now;
							cameraWindow.Camobject.detector.LastAudioMotiontime = System.DateTime.Now;
						}
                    }
				}

					// Produces a date folder plus the prefixed timestamp, with "_local" for the
					// local recorder. Frames are written to "_no.mp4", which is later copied to
					// the ".mp4" name.
					string filebaseName = firstframetime.ToString("yyyy-MM-dd") + "\\" + fn;

                if (isLocalRecorder)
                    filebaseName = filebaseName + "_local";

				string cameraVideoFolder = cameraWindow.VideoCacheFolder;
				string tempcameraVideoFolder = cameraWindow.VideoCacheFolder;
				videoPath = cameraVideoFolder + filebaseName + "_no.mp4";

				checkInSche();

				MainForm.CreatFileFolder(videoPath);

				Bitmap thumbnail = null;

				firstFrameTime = DateTime.MinValue;

				videoSeconds = 0;

				// On a failure inside openWriter the returned writer may be unopened; null ends
				// the recording here, and the finally block clears isRecording.
				Writer = openWriter();

				if (Writer == null)
					return;

				try
				{
					// Polls the audio queue every 10 ms; writeAudio itself returns as soon as the
					// queue is empty.
					var writeaudioThread = Task.Factory.StartNew(() => {
						while (!IsStopWrite)
						{
							writeAudio(Writer);

							Thread.Sleep(10);
						}
					});

					// Uses the oldest buffered frame's time, so the pre-roll counts toward the
					// time limit checked by doAutoRecording.
					if (_videoWriterBuffer.Count == 0)
					{
						_recordingStartTime = System.DateTime.Now;
					}
					else
					{
						FrameAction fa;
						_videoWriterBuffer.TryPeek(out fa);
						_recordingStartTime = fa.Timestamp;
					}
					
					// Drains frames in order; the first one is cloned as the thumbnail, and
					// writeVideoFrame disposes each frame after writing it.
					var writevideoThread = Task.Factory.StartNew(() => {
						while (!IsStopWrite)
						{
							try
							{
								while (_videoWriterBuffer.Count > 0 && !IsStopWrite)
								{
									FrameAction fa;
									var dequeued = this._videoWriterBuffer.TryDequeue(out fa);
									if (dequeued)
									{
										if (thumbnail == null)
											fa.Frame.LockandExecute(new Action(() =>
											{
												thumbnail = (Bitmap)fa.Frame.Bitmap.Clone();
											}));
										writeVideoFrame(fa, Writer);
									}

									// The break leaves only the inner drain loop. The outer loop
									// resumes draining on its next pass, so the recording
									// continues.
									if (!isMotion)
									{
										if (cameraWindow.Camera != null && cameraWindow.Camera.MotionDetected)
										{
											break;
										}
									}

									if (_videoWriterBuffer.Count == 0)
										Thread.Sleep(50);
								}
							}
							catch (OutOfMemoryException mex)
							{
								throw mex;
							}
							catch (Exception ex)
							{
								LogUtil.LogError(ex);
							}

							if (_videoWriterBuffer.Count == 0)
								Thread.Sleep(10);
						}

					});
				
					// Both workers finish only after IsStopWrite is set, so this call blocks until
					// StopSaving is called.
					Task.WaitAll(writeaudioThread, writevideoThread);

					//保存视频封面
					string thumbfolderbase = cameraVideoFolder + @"thumbs\";
					// The thumbnail is saved under thumbs\ with the same relative name and scaled
					// to the record width, keeping the aspect ratio. A 1280x720 thumbnail with a
					// record width of 640 gives a ratio of 1.777… and a height of 360.
					if (thumbnail != null)
					{
						try
						{
							string thumbfolderName = thumbfolderbase + filebaseName;
							MainForm.CreatFileFolder(thumbfolderName);
							float destWdith = (float)cameraRecorder.recordWidth;
							float srcratio = (float)thumbnail.Width / (float)thumbnail.Height;
							float destHeight = destWdith / srcratio;
							using (Bitmap scalebmp = ImageUtil.Resize(thumbnail, StringUtil.StrToInt(destWdith, 0), StringUtil.StrToInt(destHeight, 0)))
							{
								scalebmp.Save(thumbfolderName + ".jpg", MainForm.Encoder, MainForm.EncoderParams);
							}
							string checkthumb = thumbfolderName + ".jpg";
						}
						catch (Exception ex)
						{
							LogUtil.LogError(ex);
						}
						finally
						{
							thumbnail.ExtDispose();
						}
					}

				}
				catch (OutOfMemoryException mex)
				{
					throw mex;
				}
				catch (Exception ex)
				{
					LogUtil.LogError(ex);
				}

				finally
				{
					// The writer is closed under the same mutex that openWriter holds while
					// opening, so opening and closing writers never overlap.
					if (Writer != null)
					{
						Program.WriterMutex.WaitOne();
						try
						{
							Writer.Close();
							Writer.Dispose();
						}
						catch (Exception ex)
						{
							LogUtil.LogError(ex);
						}
						finally
						{
							Program.WriterMutex.ReleaseMutex();
						}

						Writer = null;
					}
				}

				// Only a file with at least one whole second of frames is kept: it is copied to
				// the final name, registered, and the temporary file is deleted. movVideoPath is
				// rebuilt the same way as videoPath, and when the two differ the whole cache
				// folder is removed as well.
				if (videoSeconds > 0)
				{
					cameraVideoFolder = cameraWindow.VideoCacheFolder;
					string convertvideoPath = cameraVideoFolder + filebaseName + CODECEXTENSION;
					string movVideoPath = cameraVideoFolder + filebaseName + "_no.mp4";
					MainForm.CreatFileFolder(convertvideoPath);
					File.Copy(videoPath,convertvideoPath,true);
					string name = convertvideoPath.Replace(cameraVideoFolder, "");
					bool isNewfile = saveAndUploadNewRecordVideo(convertvideoPath, name);

					if (movVideoPath != videoPath)
					{
						if (Directory.Exists(tempcameraVideoFolder))
							Directory.Delete(tempcameraVideoFolder, true);
						FileOperations.Delete(movVideoPath);
					}
					else
						FileOperations.Delete(videoPath);
				}
				else
				{
					FileOperations.Delete(videoPath);
				}
			}

			catch (OutOfMemoryException mex)
			{
				OutOfMemoryManager.SetLastStatus(true);
				throw mex;
			}
			catch (Exception ex)
			{
				LogUtil.LogError(ex);
			}
			finally
			{
				isRecording = false;
			}
		}

		private void checkInSche()
		{
			// Only logs when an active schedule entry covers the current time and is not the
			// FTP-enable event; it has no effect on the recording.
			DateTime date = System.DateTime.Now;
			if (cameraWindow.Camobject.schedule.active)
			{
				foreach (objectsCameraScheduleEntry t in cameraWindow.Camobject.schedule.entries)
				{
					if (t.active)
					{
						string EventContent = t.EventContent;
						if (cameraWindow.TimeInSchedule(t, date) && EventContent != AppResource.ScheduleEvent_FtpEnable)
						{
							LogUtil.LogInfo("Recording file in sche time.");
						}
					}
				}
			}
		}

		private unsafe void writeAudio(VideoFileWriter Writer)
		{
			// Drains the audio queue until it is empty or stopped, writing each decoded buffer
			// under a lock on the writer, which writeVideoFrame shares. Write errors are
			// swallowed, so one bad chunk does not end the loop.
			Stopwatch stopwatch = new Stopwatch();
			stopwatch.Start();
			while (_audioWriterBuffer.Count > 0 && !IsStopWrite) {
				try
				{
					AudioAction audio;
					DateTime startTime = System.DateTime.Now;
					var dequeued = this._audioWriterBuffer.TryDequeue(out audio);

					if (dequeued)
					{
						if (!IsStopWrite)
						{
							DateTime stoptime = System.DateTime.Now;
							var spantime = stoptime.Subtract(startTime);
							fixed (byte* pt = audio.Decoded)
							{
                                lock (Writer)
                                {
                                    Writer.WriteAudio(pt, audio.Decoded.Length);
                                }
							}


							audio.Dispose();


						}
					}

				}
				catch
				{

				}
			}
			stopwatch.Stop();
		}



		private VideoFileWriter openWriter()
		{
			// The record size falls back to the profile size when either dimension is 0. The
			// global writer mutex is held across construction and Open, and is released in the
			// finally block even when Open throws.
			VideoFileWriter Writer = null;
			try
			{
				int w = (int)cameraRecorder.recordWidth;
				int h = (int)cameraRecorder.recordHeight;
                if(w==0||h==0)
				    VMData.GetVideoSize(cameraRecorder.profile, out w, out h);
				Program.WriterMutex.WaitOne();
				Writer = new VideoFileWriter();

				int bitrate = CalcBitRate(w * h, cameraRecorder.framerate);
				// In debug mode a positive per-camera debugbitrate overrides the computed value
				// and is multiplied by 1024.
				if (StringUtil.StrToBool(DictUtil.GetValue("DebugMode"), false) && cameraWindow.Camobject.settings.debugbitrate>0)
				{
					bitrate = cameraWindow.Camobject.settings.debugbitrate * 1024;
				}
				// Both branches below overwrite this value. Widths of 640 and up take
				// VideoQuality_CRFLevel (default 25; TryParse yields 0 if the setting does not
				// parse), and narrower widths use 23.
				float crf = 4 * (6 - cameraWindow.Camobject.detector.bitrate);
				if(w>=640)
					float.TryParse(DictUtil.GetValueWithDefault("VideoQuality_CRFLevel", "25"), out crf);
				else
				{
					crf = 23;
				}

				bool bCuda = cameraWindow.Camobject.HWAccelDecode;
				string filestr = cameraWindow.Camobject.url + "/" + cameraWindow.Camobject.key;

				// There are three audio setups: AAC from the on-the-fly source for screen cameras,
				// no audio when there is no usable source or audio recording is off, and otherwise
				// AAC with the source's sample rate and channels.
				if (cameraWindow.RecordingOnFly != null && cameraWindow.RecordingOnFly.srcWaveFormat != null && cameraWindow.Camobject.screen)
				{
					var audioSampleRate = cameraWindow.RecordingOnFly.samplerate;
					var audioChannels = cameraWindow.RecordingOnFly.srcWaveFormat.Channels;

					int audioBitRate = audioBitrate(w, cameraRecorder.framerate);


					Writer.Open(videoPath, w, h, true, crf, VideoCodec.Default, bitrate, AudioCodec.aac,0,
									  audioBitRate, audioSampleRate, audioChannels,bCuda);

				}
				else if (cameraWindow.VolumeControl == null
					|| cameraWindow.VolumeControl.AudioSource == null
					|| cameraWindow.VolumeControl.AudioSource.RecordingFormat == null
					|| !cameraWindow.Camobject.settings.RecordAudio)
				{
					Writer.Open(videoPath, w, h, true, crf, AForge.Video.FFMPEG.VideoCodec.Default, bitrate, AForge.Video.FFMPEG.AudioCodec.Default, 0, 0, 0, 0, bCuda);
				}
				else
				{
					var audioSampleRate = cameraWindow.VolumeControl.AudioSource.RecordingFormat.SampleRate;
					var audioChannels = cameraWindow.VolumeControl.AudioSource.RecordingFormat.Channels;
					int audioBitRate = audioBitrate(w, cameraRecorder.framerate);
					var sampleSize = cameraWindow.VolumeControl.AudioSource.RecordingFormat.BitsPerSample / 8 * audioChannels;
					LogUtil.LogInfo("audioSampleRate= " + audioSampleRate + "audioChannels= " + audioChannels + "BitsPerSample= " + cameraWindow.VolumeControl.AudioSource.RecordingFormat.BitsPerSample + "sampleSize= " + sampleSize);
					 
					Writer.Open(videoPath, w, h, true, crf, AForge.Video.FFMPEG.VideoCodec.Default, bitrate, AForge.Video.FFMPEG.AudioCodec.aac,0,
									  audioBitRate, audioSampleRate, audioChannels, bCuda);
				}
			}
			catch (Exception ex)
			{
				LogUtil.LogError(ex);
			}
			finally
			{
				Program.WriterMutex.ReleaseMutex();
			}

			return Writer;
		}
		private static bool ThumbnailCallback()
		{
			return false;
		}
		private int audioBitrate(int w, double framerate)
		{
			// w / 640 is integer division. With w=1280, the exponent is 2 and audioBase is 16000,
			// so 25 fps gives 32000 and 10 fps gives 16000 + 10×800 = 24000. With w=320, audioBase
			// is 4000 and 25 fps gives 8000. Results are clamped to 8000–64000.
			double pixcelsperbit = w / 640;
			//计算简单音频码率的算法

			
			int audioBase = (int)Math.Pow(2, Math.Round(pixcelsperbit)) * 4000;
			int audioBitRate = 8000;
			if (framerate >= 20)
			{
				audioBitRate = audioBase * 2;
			}
			else
			{
				audioBitRate = audioBase + (int)framerate * (audioBase / 20);
			}

			if (audioBitRate < 8000)
				audioBitRate = 8000;
			if (audioBitRate > 64000)
				audioBitRate = 64000;
			return audioBitRate;
		}
		private void writeVideoFrame(FrameAction fa, VideoFileWriter Writer)
		{
			// The first frame written defines time zero. Each frame's offset is passed to the
			// writer, and its truncated seconds become videoSeconds, so a frame 12.7 s in gives
			// 12.
			if (firstFrameTime == DateTime.MinValue)
				firstFrameTime = fa.Timestamp;
			try
			{
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Start();

				TimeSpan framestmp = fa.Timestamp - firstFrameTime;
				videoSeconds = (int)framestmp.TotalSeconds;
				fa.Frame.LockandExecute(new Action(() =>
				{
					Bitmap frame = fa.Frame.Bitmap;
					if (frame.PixelFormat != PixelFormat.Undefined || frame.PixelFormat != PixelFormat.DontCare)
					{
						try
						{
							lock (Writer)
							{
								Writer.WriteVSSVideoFrame(frame, framestmp, fa.Timestamp);
							}
						}
						catch (Exception ex)
						{
							LogUtil.LogError(ex);
						}
					}
				}));
				stopwatch.Stop();

			}
			catch (Exception ex)
			{
				LogUtil.LogError(ex);
			}
			finally
			{
				// The frame is disposed whether or not writing succeeded, which keeps the
				// FrameAction owned by whoever dequeued it.
				fa.Dispose();
				fa = null;
			}
		}

		private bool saveAndUploadNewRecordImage(string filepath, string fn)
		{
			// Looks up an existing entry whose name ends with fn and refreshes its fields;
			// otherwise a new entry is created. Upload needs uploadfrequency seconds since the
			// last upload, uploading on and not stopped, and a non-local recorder. Only new
			// entries are inserted, saved and queued.
			try
			{
				FileInfo finfo = new FileInfo(filepath);
				FilesFile rfile = cameraWindow.FileList.FirstOrDefault(p=>p.FileName!=null && p.FileName.EndsWith(fn));

				bool isnewfile = false;
				if (rfile == null)
				{
					rfile = new FilesFile();
					isnewfile = true;
				}

				rfile.CameraID = cameraWindow.Camobject.id;
				rfile.CreatedDateTicks = this.firstFrameTime.Ticks;
				rfile.FileName = fn;
				rfile.SizeBytes = finfo.Length;
				rfile.DurationSeconds = 0;
				rfile.IsUploaded = false;
				if (DateTimeUtil.TotalSceondMoreThan(cameraWindow.Camobject.detector.uploadfrequency, cameraWindow.Camobject.detector.lastUploadTime)
					&& !cameraWindow.Camobject.detector.stopupload)
				{
					if (cameraWindow.Camobject.detector.uploadfile)
					{
						rfile.IsNeedUpload = !isLocalRecorder;
						cameraWindow.Camobject.detector.lastUploadTime = System.DateTime.Now;//开始上传拍照
					}
					else
						rfile.IsNeedUpload = false;
				}
				else
					rfile.IsNeedUpload = false;
				rfile.Filefold = cameraWindow.ImageCacheFolder + fn;
				rfile.IsDeleteAfterUpload = false;

				if (isnewfile)
				{
					cameraWindow.FileList.Insert(0, rfile);
					cameraWindow.SaveFileList();
					if(rfile.IsNeedUpload)
					{
						cameraWindow.FtpService.QueueFiles.Enqueue(rfile);
						// The FTP queue is capped at five entries by dropping from its head, so
						// the oldest pending uploads are discarded.
						while (cameraWindow.FtpService.QueueFiles.Count > 5)
						{
							try
							{
								FilesFile ff = null;
								cameraWindow.FtpService.QueueFiles.TryDequeue(out ff);
							}
							catch
							{

							}
						}
						if (!cameraWindow.FtpService.IsRunning)
							cameraWindow.FtpService.Restart(Program.FTPSever, Program.CurrentUserName, Program.CurretnPassword, cameraWindow.Camobject.name);
					}					
				}
				return isnewfile;
			}
			catch (Exception ex) {
				LogUtil.LogError(ex);
				return false;
			}

		}

		private bool saveAndUploadNewRecordVideo(string filepath,string fn)
		{
			try
			{
				FileInfo finfo = new FileInfo(filepath);
				FilesFile rfile = cameraWindow.FileList.FirstOrDefault(p => p.FileName != null && p.FileName.EndsWith(fn));
				
				bool isnewfile = false;
				if (rfile == null)
				{
					rfile = new FilesFile();
					isnewfile = true;
				}
				rfile.CameraID = cameraWindow.Camobject.id;
				rfile.CreatedDateTicks = this.firstFrameTime.Ticks;
				rfile.FileName = fn;
				rfile.SizeBytes = finfo.Length;
				rfile.DurationSeconds = videoSeconds;
				rfile.IsUploaded = false;

				// Upload periods of 60 s or less mark every video for upload, whatever kind of
				// recorder made it.
				if (cameraWindow.Camobject.detector.uploadfrequency <= 60)	//如果上传文件时间短于60秒，就认为是实时上传文件
				{
					rfile.IsNeedUpload = true;
				}
				else if (DateTimeUtil.TotalSceondMoreThan(cameraWindow.Camobject.detector.uploadfrequency, cameraWindow.Camobject.detector.lastUploadTime)
					&& !cameraWindow.Camobject.detector.stopupload)
				{
					if (cameraWindow.Camobject.detector.uploadfile)
					{
						rfile.IsNeedUpload = !isLocalRecorder;
						cameraWindow.Camobject.detector.lastUploadTime = System.DateTime.Now;
					}
					else
						rfile.IsNeedUpload = false;
				}
				else
					rfile.IsNeedUpload = false;
				rfile.Filefold = cameraWindow.VideoCacheFolder + fn;
				if (!isLocalRecorder)
				{
					// For the normal recorder with RTSP local recording supported and enabled,
					// every video is uploaded and deleted after upload, overriding the pacing
					// above.
					if (!cameraWindow.Camobject.settings.IsSupportLocalRecording
					|| !cameraWindow.Camobject.settings.IsEnableRTSPLocalRecord)
					{
						rfile.IsDeleteAfterUpload = false;
					}
					else
					{
						rfile.IsNeedUpload = true;
						cameraWindow.lastUploadTime = System.DateTime.Now;//开始上传录像
						rfile.IsDeleteAfterUpload = true;
					}
				}

				if (isnewfile)
				{
					cameraWindow.FileList.Insert(0,rfile);
					cameraWindow.SaveFileList();
					if (rfile.IsNeedUpload)
					{
						cameraWindow.FtpService.QueueFiles.Enqueue(rfile);
						while (cameraWindow.FtpService.QueueFiles.Count > 5)
						{
							try
							{
								FilesFile ff = null;
								cameraWindow.FtpService.QueueFiles.TryDequeue(out ff);
							}
							catch
							{

							}
						}
						if (!cameraWindow.FtpService.IsRunning)
							cameraWindow.FtpService.Restart(Program.FTPSever, Program.CurrentUserName, Program.CurretnPassword, cameraWindow.Camobject.name);
					}
				}
				return isnewfile;
			}
			catch (Exception ex) {
				LogUtil.LogError(ex);
				return false;
			}
		}

		private void convertVideo(string videoPath, string convertvideoPath)
		{
			try
			{
				// Conversion errors are logged and not rethrown, so a caller cannot tell from this
				// method whether it succeeded.
				AForge.Video.FFMPEG.VideoUtil2.ConvertVideo(videoPath, convertvideoPath);
			}
			catch (Exception ex)
			{
				LogUtil.LogError(ex);
			}
		}

		private static int CalcBitRate(long frameSize, double frameRate)
		{
			// Depends only on the "VideoQuality" setting: with the default 8, the result is 8000 ×
			// 2^7 × 10 = 10,240,000.
			int videocomsution = StringUtil.StrToInt(DictUtil.GetValue("VideoQuality"), 8);
			return 8000 * Convert.ToInt32(Math.Pow(2, videocomsution - 1)) * 10;
		}
		private int CalcBitRate1(long frameSize)
		{
			// Picks the value for the largest key not above frameSize. A frameSize of 1000 gives
			// 20000, and anything below 320 keeps the first value, 200.
			Dictionary<long, int> values = new Dictionary<long, int>
			{
				{320, 200}, 
				{640, 200},
				{800, 20000}, 
				{1280, 400000}, 
				{1920, 1600000},
			};
			int bitrate = values.First().Value;

			foreach (KeyValuePair<long, int> value in values)
			{
				if (frameSize >= value.Key)
				{
					bitrate = value.Value;
				}
			}
			return bitrate;
		}

		/// <summary>
		/// 停止写视频
		/// </summary>
		/// <param name="isWaitStop"></param>
		public void StopSaving(bool isWaitStop = false)
		{
			try
			{
				// If the task has run longer than MaxRecordtime plus BUFFERSECONDS, this waits in
				// 100 ms steps until it ends or the app is shutting down. isWaitStop adds a wait
				// of up to 2 s. The task reference is dropped either way, so StartSaving no longer
				// sees the old task.
				IsStopWrite = true;
				if (_recordingTask != null && _recordingTask.Status == TaskStatus.Running)
				{
					if ((System.DateTime.Now - _recordingStartTime).TotalSeconds> Recorder.MaxRecordtime + MainForm.BUFFERSECONDS)
					{
						while (!WellaNoSystem.Instance.IsShuttingDown)
						{
							IsStopWrite = true;
							if (_recordingTask == null || _recordingTask.Status != TaskStatus.Running)
								break;
							Thread.Sleep(100);
						}
						isRecording = false;
					}
					if (isWaitStop)
					{
						_recordingTask.Wait(2000);
					}
				}
				_recordingTask = null;
			}
			catch (Exception ex) {
				LogUtil.LogError(ex);
			}
		}

		/// <summary>
		/// Paces ImageRecord snapshots; lastrecordTime below paces video starts when uploads are
		/// spaced out, and lastLogRecordTime is passed to the throttled error log in
		/// CameraNewFrame.
		/// </summary>
		private DateTime lastRecordTime;
		private DateTime lastLogRecordTime;
		private DateTime lastrecordTime = DateTime.MinValue;
		private DateTime lastFailedWriteTime = DateTime.Now;


	}
}
