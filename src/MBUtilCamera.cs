using UnityEngine;

public static class MBUtilCamera
{
    /// <summary>
    /// 카메라 depth 를 셋팅해준다. (camera 컴퍼넌트가 놓여져있지 않다면 리턴한다.)
    /// </summary>
    public static void SetCameraDepth(Camera camera, float depth)
    {
        // Unity's overloaded == also treats a destroyed Camera as null, so both are skipped.
        if (camera == null)
            return;

        camera.depth = depth;
    }
}
