/*
 * A CWindow subclass whose InitWindow override has an empty body.
 */
using UnityEngine;
public class CLoadingWindow : CWindow
{
    protected override void InitWindow()
    {

    }
}
