/*
 * Picks the orthographic size from the screen's aspect ratio at Start: exactly 3:2, within float
 * tolerance, gets sizeFor3to2, and any other ratio gets sizeFor16to10.
 */
using UnityEngine;

using System;

public class CameraSizeAdopter : MonoBehaviour
{
    private Camera _camera;
    public float sizeFor3to2 = 1f;
    public float sizeFor16to10 = 1f;

    void Start () {
        _camera = gameObject.GetComponent<Camera>();
        if (_camera == null) {
            this.enabled = false;
            throw new UnityException("Camera is null");
        }
        Resolution res = Screen.currentResolution;
        // Converting to float first keeps integer division from truncating; e.g. 2160x1440 gives
        // 1.5.
        var aspectRatio = Convert.ToSingle( res.width) / Convert.ToSingle(res.height);
        if (Mathf.Approximately (aspectRatio, 1.5f)) {
            _camera.orthographicSize = sizeFor3to2;
        }
        else {
            _camera.orthographicSize = sizeFor16to10;
        }
    }

    private Vector2 GetMainGameViewSize()
        {
            // Reflects into the editor's GameView type; where that assembly is absent, GetType
            // returns null and GetMethod then throws.
            Type T = Type.GetType("UnityEditor.GameView,UnityEditor");
            System.Reflection.MethodInfo GetSizeOfMainGameView = T.GetMethod("GetSizeOfMainGameView", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            System.Object Res = GetSizeOfMainGameView.Invoke(null, null);
            return (Vector2)Res;
        }
}
