/*
 * Scales the object's x and y by one shared screen-to-reference ratio at Start, which keeps its
 * aspect; ScaleMode picks the larger or smaller axis ratio.
 */
using UnityEngine;

public class SquareScale : MonoBehaviour
{
    public enum eScaleMode
    {
        BIGGEST,
        SMALLEST,
    }
    public eScaleMode ScaleMode;

    void Start()
    {
        float ratioWidth = Screen.width / Resolution.Width;
        float ratioHeight = Screen.height / Resolution.Height;
        float scaleRatio;

        // For example, a 1024x1536 screen gives ratios 0.5 and 1, so BIGGEST uses 1 and SMALLEST
        // uses 0.5.
        if (ScaleMode == eScaleMode.BIGGEST)
            scaleRatio = ratioWidth > ratioHeight ? ratioWidth : ratioHeight;
        else
            scaleRatio = ratioWidth > ratioHeight ? ratioHeight : ratioWidth;

        transform.localScale = new Vector3(transform.localScale.x * scaleRatio, transform.localScale.y * scaleRatio, transform.localScale.z);
    }
}
