/*
 * RemoveCameraRTC and AddNewCameraID keep the live-viewing bookkeeping in step with the screen and
 * the cloud account. RemoveCameraRTC ends one viewer's WebRTC session, lowers that camera's count
 * in Viewerlist, then, inside mUISync.Execute, detaches the viewer window and resizes the matching
 * camera window. AddNewCameraID asks the cloud for its camera list and copies cloud ids onto the
 * camera windows and Cameras by name. It then adds the new camera to CamList and, when live is
 * enabled, to the WebRTC server, and saves. Camera ids are ints, while viewer and server ids are
 * the same numbers as strings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TALRORO.APILibrary;
using TALRORO.Common.Util;
using TALRORO.Common.WebRTC;
using TALRORO.WindowsPhoneDataEntities.MOD;
using SecCamSystem.Controls;
using SecCamSystem.Forms;

namespace SecCamSystem
{
    /// <summary>
    /// AddNewCameraID, RemoveCameraRTC and RemoveViewerEvents of the older copy of this class
    /// (MainForm.2.2.cs, out of the build), with the string camera ids of the live server.
    /// </summary>
    public partial class MainForm : FormBase
    {
        public void RemoveCameraRTC(ViewerWindow viewer)
        {
            try
            {
                WebRtcSession outWebRtcSession;
                // The session is found by the viewer's session id; cancelling its token stops the
                // work tied to that session.
                webRTCServer.UserList.TryRemove(viewer.sessionID, out outWebRtcSession);
                if (!outWebRtcSession.Cancel.IsCancellationRequested)
                    outWebRtcSession.Cancel.Cancel();
                // The count drops only for a visible viewer whose count is above zero, so this
                // step never takes it below zero.
                if (Viewerlist.ContainsKey(viewer.ID) && Viewerlist[viewer.ID] > 0 && viewer.Visible)
                {
                    Viewerlist[viewer.ID]--;
                }

                // viewer.ID is a string, matched below against the int camera id as text: id 7
                // matches "7".
                var camid = viewer.ID;
                mUISync.Execute(delegate
                {
                    RemoveViewerEvents(viewer);
                    this.borderPanel1.Controls.Remove(viewer);
                    foreach (Control control in _pnlCameras.Controls)
                    {
                        // The cast expects every control in _pnlCameras to be a CameraWindow.
                        CameraWindow cw = (CameraWindow)control;
                        if (cw.Camobject.id.ToString() == camid)
                        {
                            if (cw.Camobject.settings.isopenwebcam)
                            {
                                if (cw.Camera != null) cw.Camera.changeViewStatus(false);
                            }

                            // isSmallShow is cleared for a full remote viewer before setViewerSize
                            // is applied to the camera window.
                            if (viewer.isShowFullRemote)
                            {
                                cw.isSmallShow = false;
                            }
                            setViewerSize(cw);
                            break;
                        }
                    }
                    GetMemory();
                });
            }
            catch (Exception ex)
            {
                LogUtil.LogError(ex);
            }
        }

        public void AddNewCameraID(objectsCamera oc)
        {
            // The callback runs when the list arrives; cloudCameras is replaced even when Result
            // is false.
            APIUtil.Instance.APIGetCameraList("/", delegate (FuncResult<List<ObjItem>> _retCloudCameras)
            {
                try
                {
                    cloudCameras = _retCloudCameras.ObjValue;
                    if (_retCloudCameras.Result)
                    {
                        foreach (Control control in _pnlCameras.Controls)
                        {
                            CameraWindow cw = (CameraWindow)control;
                            for (int n1 = 0; n1 < cloudCameras.Count; n1++)
                            {
                                // A cloud name matches exactly or with one trailing space, e.g.
                                // "Door" matches "Door ". On a match the cloud ObjID becomes the
                                // local id, and a later match overrides an earlier one.
                                if (cw.Camobject.name == cloudCameras[n1].ObjName || cw.Camobject.name + " " == cloudCameras[n1].ObjName)
                                {
                                    cw.Camobject.id = (int)cloudCameras[n1].ObjID;
                                }
                            }
                        }

                        // The same id copy on Cameras keeps the saved settings in step with the
                        // windows.
                        foreach (var objectsCamera in Cameras)
                        {
                            for (int n1 = 0; n1 < cloudCameras.Count; n1++)
                            {
                                if (objectsCamera.name == cloudCameras[n1].ObjName || objectsCamera.name + " " == cloudCameras[n1].ObjName)
                                {
                                    objectsCamera.id = (int)cloudCameras[n1].ObjID;
                                }
                            }

                            // Only the camera named like oc is registered, and by this point its
                            // id is already the cloud one.
                            if (objectsCamera.name == oc.name)
                            {
                                WebRTCServerSignalR.CameraSource cam = new WebRTCServerSignalR.CameraSource
                                {
                                    name = objectsCamera.name,
                                    ID = objectsCamera.id.ToString(),
                                    width = objectsCamera.detector.imagewidthField,
                                    height = objectsCamera.detector.imageheightField,
                                    captureFps = (int)objectsCamera.recorder.framerate,
                                    enableaudio = objectsCamera.recorder.isrecordaudio
                                };
                                CamList.Add(cam);
                                updatecameraID();
                                string[] conID = { objectsCamera.id.ToString() };
                                if (Program.Conf.EnableLive)
                                {
                                    if (webRTCServer != null)
                                    {
                                        webRTCServer.AddNewCameraID(conID);
                                    }
                                }
                            }
                        }
                        // Saving happens only when the cloud call succeeded.
                        SaveObjects(false);
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.LogError(ex);
                }
            });
        }

        private void RemoveViewerEvents(ViewerWindow viewer)
        {
            viewer.Click -= new EventHandler(viewerClick);
            // Nulling the parameter changes only this method's copy of the reference.
            viewer = null;
        }
    }
}
