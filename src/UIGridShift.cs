/*
 * Slides this object sideways one grid cell per step, with index counting cells moved left, so a
 * window of visible cells scrolls over the grid's children.
 */
using UnityEngine;

public class UIGridShift : MonoBehaviour {
    public UIGrid grid;
    public int index;
    public int visible = 5;

    public bool CanShiftLeft() {
        int count = grid.transform.GetActiveChildCount();
        // With 8 children and visible 5, index may reach 3.
        return index < count - visible;
    }
    
    public bool CanShiftRight() {
        return index > 0;
    }

    /// <summary>
    /// Shifts right until index is 0, undoing every left shift.
    /// </summary>
    public void Reset() {
        while(CanShiftRight()) {
            ShiftRight();
        }
    }
    
    public void ShiftLeft() {
        if(!CanShiftLeft()) { 
            return;
        }
        index++;
        // One step is the cell width times the grid's x scale, keeping position in step with
        // index.
        transform.localPosition += new Vector3(-grid.cellWidth * grid.transform.localScale.x, 0, 0);
    }

    public void ShiftRight() {
        if(!CanShiftRight()) {
            return;
        }
        index--;
        transform.localPosition += new Vector3(grid.cellWidth * grid.transform.localScale.x, 0, 0);
    }
}
