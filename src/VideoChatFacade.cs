/*
 * Static entry points that coordinate video chat between seats. Each step first records this
 * client's camera and target state in DataManager, pushes the resulting status array to the server
 * with SET_CAMERA_INFO_REQ, and then drives the WebRTC layer. ReleaseTarget is the shared undo
 * step: it resets the target to -1 and resends the array. Every hang-up path here runs it first,
 * except the final HangUp(false) in CheckHangUp.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static class VideoChatFacade
{
    // CALL THE OTHER.
    public static void Listen(Action joinCompleted, Action<RTCData.CallEndType> leave, RawImage targetImage, RawImage myImage)
    {
        // A busy target ends the attempt at once through the leave callback, before any server
        // request is sent.
        if (DataManager.instance.CheckBusy(DataManager.instance.mVideoChatTarget.seat_no))
        {
            leave(RTCData.CallEndType.TargetBusy);
            return;
        }
        DataManager.instance.UpdateMyDeviceInfo();
        // The target seat is stored before the request, so the server sees the camera status with
        // the new target already set.
        int[] cameraStatus = DataManager.instance.RenewVideoTargetInfo(DataManager.instance.mVideoChatTarget.seat_no);
        ServerManager.instance.SET_CAMERA_INFO_REQ(cameraStatus);
        // When the server callback reports true, the WebRTC channel is keyed by the target's uid.
        // Otherwise the stored target is cleared again, so it does not stay pointing at a seat
        // that never answered.
        ServerManager.instance.VIDEO_CHAT_REQ(DataManager.instance.mVideoChatTarget.uid, (isTargetGone) =>
        {
            if (isTargetGone)
            {
                WebRTC.Listen(DataManager.instance.mVideoChatTarget.uid.ToString(), joinCompleted, leave, myImage, targetImage);
            }
            else
            {
                ReleaseTarget();
                leave(RTCData.CallEndType.TargetIsGone);
            }
        });
    }

    // LISTEN THE OTHER.
    public static void Call()
    {
        // Unlike Listen, this path keeps the current target. It only refreshes device info and
        // uses the status array returned by that call.
        int[] cameraStatus = DataManager.instance.UpdateMyDeviceInfo();
        ServerManager.instance.SET_CAMERA_INFO_REQ(cameraStatus);

        string mySeat = DataManager.instance.mMyInfo.uid.ToString();
        // The channel name is this user's own uid, which matches the key Listen uses on the other
        // side. No join or leave callbacks are passed.
        WebRTC.Call(mySeat, null, null);
    }

    public static void CancelListening()
    {
        ReleaseTarget();
        WebRTC.Log("HangUp!!! - CancelListening");
        WebRTC.HangUp(true);
    }

    private static void ReleaseTarget()
    {
        // Passing -1 clears the video target, and the status array returned for that state is sent
        // to the server.
        int[] tmpVideoTarget = DataManager.instance.RenewVideoTargetInfo(-1);
        ServerManager.instance.SET_CAMERA_INFO_REQ(tmpVideoTarget);
    }

    private static int GetMyTargetSeat()
    {
        return DataManager.instance.GetVideoTargetInfo(DataManager.instance.mMySeatNo);
    }

    public static void CheckHangUp( int updatedSeatNo )
    {
        int targetSeat = GetMyTargetSeat();
        if (targetSeat > -1)
        {
            // Runs only when a target is set. A camera-off target, or the busy state reported by
            // CheckBusy(), ends the call with TargetBusy; execution still continues to the checks
            // below.
            if (DataManager.instance.GetCameraOffInfo(targetSeat) || DataManager.instance.CheckBusy())
            {
                ReleaseTarget();
                WebRTC.Log("HangUp!!! - DataManager.instance.CheckBusy() == true");
                WebRTC.HangUp(true, RTCData.CallEndType.TargetBusy);
            }
        }

        // I'm busy.
        if (DataManager.instance.CheckBusy(DataManager.instance.mMySeatNo))
        {
            return;
        }
           
        // Looks at whom the updated seat was previously targeting. If that was this client's seat,
        // the other side has dropped the call, and it is hung up without releasing the local
        // target.
        int targetInfo = DataManager.instance.GetPrevVideoTargetInfo(updatedSeatNo);

        int code = DataManager.instance.mMySeatNo;
        if (code != targetInfo)
        {
            return;
        }

        WebRTC.Log("HangUp!!! - WebRTC.HangUp(false)");
        WebRTC.HangUp(false);
    }


    public static void HangUp()
    {
        ReleaseTarget();
        WebRTC.CleanUp();
    }

    public static void CheckCancelListening( int inactiveSeat )
    {
        // Hangs up only when the seat that went inactive is the current target. Any other seat is
        // ignored.
        int targetSeat = GetMyTargetSeat();

        if (inactiveSeat != targetSeat)
        {
            return;
        }

        ReleaseTarget();
        WebRTC.Log($"HangUp!!! - CheckCancelListening");
        WebRTC.HangUp(true, RTCData.CallEndType.TargetIsGone);
    }
}
