// Stand-in for the Google ARCore plug-in: a device stand-in. The session runs from the first time
// the game asks about it (Session.GetTrackables, Frame.Raycast). While it runs it
// tracks ONE table-top plane centred at (0, 0, 1) that grows frame by frame (extent = 0.05 m per
// frame since the session started, capped at 1.5 m), answers every ray (e.g. from the screen centre)
// with a hit at the plane's centre once the plane exists, and makes anchors at a pose (a new
// GameObject with an Anchor component, placed at the pose).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleARCore
{
    [Flags]
    public enum TrackableHitFlags
    {
        None = 0, PlaneWithinBounds = 1, PlaneWithinPolygon = 2, FeaturePointWithSurfaceNormal = 4,
        FeaturePoint = 8, PlaneWithinInfinity = 16, Default = PlaneWithinPolygon | FeaturePointWithSurfaceNormal
    }

    public struct Pose
    {
        public Vector3 position;
        public Quaternion rotation;
        public Pose(Vector3 position, Quaternion rotation) { this.position = position; this.rotation = rotation; }
    }

    public abstract class Trackable
    {
        public Anchor CreateAnchor(Pose pose) { return Session.CreateAnchor(pose, this); }
    }

    public class DetectedPlane : Trackable
    {
        internal DetectedPlane() { }
        public Pose CenterPose { get { return new Pose(new Vector3(0f, 0f, 1f), Quaternion.identity); } }
        public float ExtentX { get { return Session.PlaneExtent(); } }
        public float ExtentZ { get { return Session.PlaneExtent(); } }
    }

    public class Anchor : MonoBehaviour { }

    public struct TrackableHit
    {
        public Pose Pose { get; internal set; }
        public Trackable Trackable { get; internal set; }
    }

    public static class Session
    {
        const float GrowthPerFrame = 0.05f, MaxExtent = 1.5f;
        static int startFrame = -1;
        static readonly DetectedPlane plane = new DetectedPlane();

        // Starts the session on first use (again if the frame counter went back, e.g. a new run).
        static int FramesRunning()
        {
            if (startFrame < 0 || Time.frameCount < startFrame) startFrame = Time.frameCount;
            return Time.frameCount - startFrame;
        }

        internal static float PlaneExtent() { return Mathf.Min(GrowthPerFrame * FramesRunning(), MaxExtent); }

        public static void GetTrackables<T>(List<T> trackables) where T : Trackable
        {
            trackables.Clear();
            if (FramesRunning() >= 1 && plane is T) trackables.Add((T)(Trackable)plane);
        }

        public static Anchor CreateAnchor(Pose pose, Trackable trackable = null)
        {
            GameObject go = new GameObject("Anchor");
            go.transform.position = pose.position;
            go.transform.rotation = pose.rotation;
            return go.AddComponent<Anchor>();
        }

        internal static DetectedPlane Plane { get { return plane; } }
    }

    public static class Frame
    {
        /// <summary>Any screen point hits the tracked plane at its centre once the plane exists.</summary>
        public static bool Raycast(float x, float y, TrackableHitFlags filter, out TrackableHit hitResult)
        {
            hitResult = new TrackableHit();
            const TrackableHitFlags planeFlags = TrackableHitFlags.PlaneWithinBounds | TrackableHitFlags.PlaneWithinPolygon | TrackableHitFlags.PlaneWithinInfinity;
            if ((filter & planeFlags) == 0 || Session.PlaneExtent() <= 0f) return false;
            DetectedPlane plane = Session.Plane;
            hitResult.Pose = plane.CenterPose;
            hitResult.Trackable = plane;
            return true;
        }
    }
}
