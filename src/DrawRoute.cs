/*
 * Draws a swipe as a smoothed line on a separate vector camera, which is switched on only while
 * drawing. Init allocates a fixed 1000-point array and builds the line over it. BeginLineDrawing
 * resets the line and seeds a smoothing buffer with the touch point, and ManualUpdate is then fed
 * each pointer position, so the calls must come in that order. Positions that move far enough pass
 * through the buffer, whose contents are copied to the end of the line and redrawn at a rate that
 * depends on the device.
 */
using UnityEngine;

public class DrawRoute : MonoBehaviour {
	public Material lineMaterial;
    private const int maxPoints = 1000;
    private Vector2[] linePoints;
    private float lineWidth = 15;
    private float minPixelMove = 10;
    private float lineScale = 2.66f;
    private int redrawRequiredCount = 2;
    public int bufferSize = 5;

    VectorLine line;
    int lineIndex;
    Vector2 previousPosition;
    float sqrMinPixelMove;
    bool canDraw;
    int updateCounter;
    Vector3[] buffer;

    void Awake(){
        if(Platforms.platform == Platform.iPadRetina){
            lineWidth = 30;
        }
        else if(Platforms.platform == Platform.iPhone){
            lineWidth = 7.5f;
        }

        // Slower iOS devices get a three-slot buffer and redraw on every third ManualUpdate call
        // (counter 0, 1, 2, then draw), while others use five slots and redraw on every call.
        if(Utilities.IsiOSSlower){
            redrawRequiredCount = 2;
            bufferSize = 3;
        } else {
            bufferSize = 5;
            redrawRequiredCount = 0;
        }
    }

    // Create vector line and initialize
    public void Init() {
        linePoints = new Vector2[maxPoints];
        CreateLine();
        // Squared so ManualUpdate can compare against sqrMagnitude without a square root: 10
        // pixels becomes 100.
        sqrMinPixelMove = minPixelMove * minPixelMove;
        Vector.DrawLine(line);
        Vector.SetVectorCamDepth(3);
        Vector.GetCamera().enabled = false;
    }

    void CreateLine() {
        line = new VectorLine("DrawnLine", linePoints, lineMaterial, lineWidth, LineType.Continuous, Joins.Weld);
    }

    public void StartDraw() {
        if(!canDraw){
            canDraw = true;

            Vector.GetCamera().enabled = true;
        }
    }

    public void StopDraw() {

        canDraw = false;

        Vector.DestroyLine(ref line);
        CreateLine();

        Vector.GetCamera().enabled = false;
    }

    public void BeginLineDrawing(Vector2 mousePos) {
        Vector.ZeroPointsInLine(line);
        line.minDrawIndex = 0;
        Vector.DrawLine(line);
        previousPosition = linePoints[0] = mousePos;
        lineIndex = 0;
        canDraw = true;

        // Filling every slot with the start point keeps the first averaged outputs at the touch
        // point rather than pulling them toward zero.
        buffer = new Vector3[bufferSize];
        for(int i = 0; i < buffer.Length; i++){
            buffer[i] = mousePos;
        }

        Vector.GetCamera().enabled = true;
    }

    /// <summary>
    /// Shifts left, appends pos, then averages backwards so each slot becomes the midpoint of
    /// itself and its already-averaged successor. With three zero slots and pos 8, the shift gives
    /// [0,0,8], slot 1 becomes 4 and slot 0 becomes 2, so 2 is returned.
    /// </summary>
    private Vector3 AddPos(Vector3 pos){
        for(int i = 0; i < buffer.Length - 1; i++){
            buffer[i] = buffer[i + 1];
        }

        buffer[buffer.Length - 1] = pos;

        // Average
        for(int i = buffer.Length - 1; i > 0 ; i--){
            buffer[i-1] = Vector3.Lerp(buffer[i-1], buffer[i], 0.5f);
        }

        return buffer[0];
    }

    public void ManualUpdate(Vector2 mousePos) {

        if ((mousePos - previousPosition).sqrMagnitude > sqrMinPixelMove && canDraw) {
            previousPosition = mousePos;

            mousePos = AddPos(mousePos);

            lineIndex++;
        }

        if(lineIndex == 0){
            return;
        }

        // Process buffer
        for(int i = 0; i < buffer.Length; i++){
            linePoints[lineIndex + i] = buffer[i];

            if(lineIndex + i >= maxPoints-1){
                canDraw = false;
            }

            // Increment the maxDrawIndex of each point added
            line.maxDrawIndex = lineIndex + i;

        }

        if (updateCounter >= redrawRequiredCount)
        {
            Vector.DrawLine(line);
            Vector.SetTextureScale(line, lineScale);
            updateCounter = 0;
        }
        else
        {
            updateCounter++;
        }
        
    }
}
