/*
 * Latches a flag after the attached camera renders. Callers poll getOnPostRenderFlg and clear it
 * with resetOnPostRenderFlg to detect the next render.
 */
using UnityEngine;

public class chkOnPostRender : 
    MonoBehaviour
{
    private bool _chkOnPostRenderFlg=false;
    //============================================================
    public bool getOnPostRenderFlg() { return _chkOnPostRenderFlg; }
    public void resetOnPostRenderFlg() { _chkOnPostRenderFlg = false; }

    //============================================================
    void OnPostRender()
    {
        _chkOnPostRenderFlg = true;
    }

    //============================================================
}
