/*
 * Calls SetActive only when the object's own active flag differs.
 */
using UnityEngine;

public static class MathHelper
{
    public static void CustomSetActive(GameObject go, bool active)
    {
        if (go.activeSelf != active)
            go.SetActive(active);
    }
}
