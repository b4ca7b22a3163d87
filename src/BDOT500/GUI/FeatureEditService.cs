/*
 * Relays requests from the feature property views to subscribers on the CAD side. Each On method
 * raises its static event synchronously, passing sender and arguments through unchanged, and does
 * nothing when no handler is attached.
 */
using System;
using BDOT500.GUI.Views;

namespace BDOT500.GUI
{
    // what the feature views ask the CAD side to do
    public static class FeatureEditService
    {
        public static event EventHandler<FeatureEventArgs> AskForLinked;
        public static event EventHandler<FeatureEventArgs> FeatureUpdated;
        public static event EventHandler<FeatureEventArgs> AskForDirection;

        internal static void OnAskForLinked(object sender, FeatureEventArgs e) { AskForLinked?.Invoke(sender, e); }
        internal static void OnFeatureUpdated(object sender, FeatureEventArgs e) { FeatureUpdated?.Invoke(sender, e); }
        internal static void OnAskForDirection(object sender, FeatureEventArgs e) { AskForDirection?.Invoke(sender, e); }
    }
}
