/*
 * In play mode, finds every mesh that has any UV coordinate outside 0..1 and draws a red wire box
 * around its renderer's bounds in the scene view.
 */
using System.Collections.Generic;
using UnityEngine;

public class UVChecker : MonoBehaviour {
  private List<MeshRenderer> _highlightRenderers = new List<MeshRenderer>();

  private void Start() {
    MeshFilter[] mfs = FindObjectsOfType<MeshFilter>();
    for (int i = 0; i < mfs.Length; i++) {
      Vector2[] uv = mfs[i].sharedMesh.uv;
      for (int j = 0; j < uv.Length; j++) {
        if (uv[j].x < 0.0f || uv[j].x > 1.0f || uv[j].y < 0.0f || uv[j].y > 1.0f) {
          _highlightRenderers.Add(mfs[i].GetComponent<MeshRenderer>());
          // One out-of-range coordinate is enough, so the renderer is added once per mesh.
          break;
        }
      }
    }
  }

  private void OnDrawGizmos() {
    if (!Application.isPlaying)
      return;
    for (int i = 0; i < _highlightRenderers.Count; ++i) {
      Bounds bounds = _highlightRenderers[i].bounds;
      Gizmos.color = Color.red;
      Gizmos.DrawWireCube(bounds.center, bounds.size);
    }
  }
}
