// Stand-in for the touch-input plug-in's TouchEvent message argument, written from its one user:
// src/ChangeScene.cs (Began/Moved/Ended(TouchEvent touch) read touch.hit2D.collider). Fields only.
public class TouchEvent
{
    public UnityEngine.RaycastHit2D hit2D;
}
