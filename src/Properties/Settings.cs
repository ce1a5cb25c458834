/*
 * Adds a change event for each of the six settings and raises the matching one from the base
 * class's property-change notification, so a change to any setting reaches both PropertyChanged
 * and its own event.
 */
namespace PodcastPlayer.Properties {
    
    
    // Mono's data bindings follow a data source only through a <Property>Changed event, so each
    // setting's change, and a Reload, is also raised as one.
    internal sealed partial class Settings {
        
        public event global::System.EventHandler RepeatVisibleChanged;
        
        public event global::System.EventHandler SpeedVisibleChanged;
        
        public event global::System.EventHandler JumpVisibleChanged;
        
        public event global::System.EventHandler TopChanged;
        
        public event global::System.EventHandler RepeatSecondsChanged;
        
        public event global::System.EventHandler SpeedChanged;
        
        /// <summary>
        /// The base handler runs first, so PropertyChanged subscribers see the change before the
        /// per-setting event fires.
        /// </summary>
        protected override void OnPropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e) {
            base.OnPropertyChanged(sender, e);
            // Reading the event field into a local means the null check and the call use the same
            // delegate, even if a handler is removed in between.
            global::System.EventHandler changed = null;
            // Each case must match a setting's property name exactly; a name with no case raises
            // only PropertyChanged.
            switch (e.PropertyName) {
                case "RepeatVisible": changed = RepeatVisibleChanged; break;
                case "SpeedVisible": changed = SpeedVisibleChanged; break;
                case "JumpVisible": changed = JumpVisibleChanged; break;
                case "Top": changed = TopChanged; break;
                case "RepeatSeconds": changed = RepeatSecondsChanged; break;
                case "Speed": changed = SpeedChanged; break;
            }
            if (changed != null) {
                changed(this, global::System.EventArgs.Empty);
            }
        }
    }
}
