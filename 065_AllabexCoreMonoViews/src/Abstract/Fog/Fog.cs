/*
 * Holds the settings for fading one appearance object: the blend mode, the alpha option, the
 * requested level and the per-tick step, plus the target level, which is resolved once at
 * construction. The appearance is kept only through a weak reference, so a Fog queued for
 * animation does not keep it alive, and readers must check IsAlive before using Target.
 * FogAnimator reads AlphaLevelResolved and AlphaLevelStep and also uses the Fog instance itself as
 * a lock object.
 */
using System;

using Allabex.Core.MonoControls;

namespace Allabex.Core.MonoViews.Abstract.Fog
{
    /// <summary>
    /// Класс, предназначенный для анимированного появления и исчезновения интерфейса.
    /// </summary>
    public class Fog
    {
        private WeakReference m_appearance;
        private MonoAlphaBlendMode m_alphaBlendMode;
        private MonoAlpha m_alpha;
        private short m_alphaLevel;
        private short m_alphaLevelResolved;
        private short m_alphaLevelStep;

        public WeakReference Appearance
        {
            get { return m_appearance; }
            private set { m_appearance = value; }
        }

        public MonoAlphaBlendMode AlphaBlendMode
        {
            get { return m_alphaBlendMode; }
            private set { m_alphaBlendMode = value; }
        }

        public MonoAlpha Alpha
        {
            get { return m_alpha; }
            private set { m_alpha = value; }
        }

        public short AlphaLevel
        {
            get { return m_alphaLevel; }
            private set { m_alphaLevel = value; }
        }

        public short AlphaLevelResolved
        {
            get { return m_alphaLevelResolved; }
            private set { m_alphaLevelResolved = value; }
        }

        public short AlphaLevelStep
        {
            get { return m_alphaLevelStep; }
            private set { m_alphaLevelStep = value; }
        }

        public Fog(MonoAppearanceBase appearance, MonoAlphaBlendMode alphaBlendMode, MonoAlpha alpha, short alphaLevel, short alphaLevelStep)
        {
            Appearance = new WeakReference(appearance);

            AlphaBlendMode = alphaBlendMode; 
            Alpha = alpha;
            AlphaLevel = alphaLevel;
            AlphaLevelResolved = GetAlphaLevel(alphaBlendMode, alpha, alphaLevel);
            AlphaLevelStep = alphaLevelStep;
        }

        /// <summary>
        /// Resolves the level the fade ends at; FogAnimator treats 255 as nothing to animate.
        /// </summary>
        private static short GetAlphaLevel(MonoAlphaBlendMode mode, MonoAlpha alpha, short alphaLevel)
        {
            switch (alpha)
            {
                // An explicit Opaque alpha overrides the blend mode and yields 255, so the fog is
                // never animated; Transparent yields 0, a fade to fully transparent.
                case MonoAlpha.Opaque:
                    return 255;
                case MonoAlpha.Transparent:
                    return 0;
                default:
                    // With an explicit alpha, the Opaque blend mode resolves to 255, which means
                    // no fade.
                    if (mode == MonoAlphaBlendMode.Opaque)
                    {
                        return 255;
                    }
                    else if (mode == MonoAlphaBlendMode.Transparent)
                    {
                        // A non-positive requested level falls back to 255: mode Transparent with
                        // level 120 gives 120, and with level 0 gives 255 and so no fade.
                        return alphaLevel > 0 ? alphaLevel : (short)255;
                    }
                    else
                    {
                        return alphaLevel > 0 ? alphaLevel : (short)255;
                    }
            }
        }
    }
}
