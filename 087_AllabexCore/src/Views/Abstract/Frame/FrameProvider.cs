using System;
using System.Collections.Generic;

namespace Allabex.Core.Views.Abstract.Frame
{
    /// <summary>
    /// Makes the frames of the user interface: the frame class registered for each
    /// <see cref="FrameType"/>, and the frame info of a view, as the user interface tells it
    /// (<see cref="RegisterGetViewFrameInfo"/>) and keeps it per view type.
    /// </summary>
    public static class FrameProvider
    {
        private static readonly Dictionary<FrameType, Type> s_frameTypes = new Dictionary<FrameType, Type>();
        private static readonly Dictionary<Type, FrameInfo.FrameInfo> s_frameInfos = new Dictionary<Type, FrameInfo.FrameInfo>();
        private static Func<Type, FrameKey, bool, FrameInfo.FrameInfo> s_getViewFrameInfo;

        /// <summary>
        /// Frames of <paramref name="frameType"/> are of class <typeparamref name="TFrame"/>.
        /// </summary>
        public static void RegisterFrameType<TFrame>(FrameType frameType) where TFrame : IFrame, new()
        {
            lock (s_frameTypes)
                s_frameTypes[frameType] = typeof(TFrame);
        }

        /// <summary>
        /// A new frame of the class registered for <paramref name="frameType"/>.
        /// </summary>
        public static IFrame CreateFrame(FrameType frameType)
        {
            Type type;
            lock (s_frameTypes)
            {
                if (!s_frameTypes.TryGetValue(frameType, out type))
                    throw new InvalidOperationException(string.Format("Не зарегистрирован фрейм типа {0}", frameType));
            }
            return (IFrame)Activator.CreateInstance(type);
        }

        /// <summary>
        /// Sets how the user interface tells the frame info of a view type.
        /// </summary>
        public static void RegisterGetViewFrameInfo(Func<Type, FrameKey, bool, FrameInfo.FrameInfo> getViewFrameInfo)
        {
            s_getViewFrameInfo = getViewFrameInfo;
        }

        /// <summary>
        /// Reads the frame info of the view type <typeparamref name="TView"/> once and keeps it.
        /// </summary>
        public static void RegisterFrameInfo<TView>()
        {
            var frameInfo = GetViewFrameInfo(typeof(TView), new FrameKey(0, null, null, null), false);
            lock (s_frameInfos)
                s_frameInfos[typeof(TView)] = frameInfo;
        }

        /// <summary>
        /// The frame info of a view of type <paramref name="viewType"/> for the frame
        /// <paramref name="frameKey"/>, with its saved layout when <paramref name="applyProfile"/>;
        /// the one kept for the view type, else the user interface's; null when neither knows it.
        /// </summary>
        public static FrameInfo.FrameInfo GetViewFrameInfo(Type viewType, FrameKey frameKey, bool applyProfile)
        {
            FrameInfo.FrameInfo frameInfo;
            lock (s_frameInfos)
            {
                if (s_frameInfos.TryGetValue(viewType, out frameInfo) && frameInfo != null)
                    return frameInfo;
            }
            return s_getViewFrameInfo == null ? null : s_getViewFrameInfo(viewType, frameKey, applyProfile);
        }

        /// <summary>
        /// A frame info of its own (the caller may change it) for a view of type <typeparamref name="TView"/> in the frame
        /// <paramref name="frameKey"/>: a copy of the one <see cref="GetViewFrameInfo"/> gives with the saved layout, empty when none is known.
        /// </summary>
        public static FrameInfo.FrameInfo ResolveFrameInfo<TView>(FrameKey frameKey)
        {
            var frameInfo = new FrameInfo.FrameInfo();
            var known = GetViewFrameInfo(typeof(TView), frameKey, true);
            if (known != null)
                frameInfo.MergeWith(known);
            return frameInfo;
        }
    }
}
