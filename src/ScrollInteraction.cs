/*
 * An ObjectInteraction with no behaviour beyond the inherited target field.
 */
using UnityEngine;

public class ScrollInteraction : ObjectInteraction {
}
