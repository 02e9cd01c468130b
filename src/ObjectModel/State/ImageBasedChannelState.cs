/*
 * Holds the settings of one image-based channel (file, scale, offset, intensity, mode and screen
 * mapping) and reads and writes them as JSON, leaving defaults out. A channel named "background"
 * may not use the mode "background": the constructor, the Mode setter and JSON reading all turn
 * that mode into "hdri".
 */
using BRINOFEN.Common;
using BRINOFEN.ObjectModel.Actions;
using System.Windows;

namespace BRINOFEN.ObjectModel.State
{
    public class ImageBasedChannelState : AbstractState
    {		
		public FileName file = new FileName();
		public Point scale = new Point(1, 1);
        public Point offset = new Point(0, 0);
		public double intensity = 1;			
		public string mode = "background";
		public bool screen_map = false;
		
		public ImageBasedChannelState(string name)
        {
            this.name = name;
			
			if(name == "background")
				mode = "hdri";
        }
		
		public string DefaultMode
        {
            get 
            { 
                // The background channel defaults to "hdri"; every other channel defaults to
                // "background".
                return name == "background" ? "hdri" : "background";
            }
        }
		
		public bool UsesDefaultMode
        {
            get 
            { 
                return mode == DefaultMode;  
            }
        }
		
		public string Mode
        {
            get 
            { 
                // An empty stored mode reads as the default mode.
                return !string.IsNullOrEmpty(mode) ? mode : DefaultMode;
            }
            set
            {				
				mode = name == "background" ? (value == "background" ? "hdri" : value) : value;
            }
        }
		
		public override bool IsValid
		{
			get { return true; }
		}
				
		public bool Empty
		{
			get
			{
				// Checks the raw mode field, so an empty mode string does not count as the default
				// here, even though Mode would report it as the default.
				return file.Empty && scale == new Point(1, 1) && offset == new Point(0, 0) && intensity == 1 && mode == DefaultMode && !screen_map;				
			}
		}

        protected override void OnWriteJsonObject(ref JsonObject json)
        {
            // An all-default state writes nothing. Otherwise each value is passed with a flag that
            // is true only when the value differs from its default.
            if (!Empty)
            {
                json.Set("name", name, !name.IsNullOrEmpty());
                json.Set("file", file.ToJsonObject(), !file.Empty);
                json.Set("scale", scale.ToJsonString(false), scale != new Point(1, 1));
                json.Set("offset", offset.ToJsonString(false), offset != new Point(0, 0));				
                json.Set("intensity", intensity, intensity != 1);
                json.Set("mode", mode, !UsesDefaultMode);
                json.Set("screen_map", screen_map, screen_map);                
            }
        }

        protected override bool OnReadJsonObject(JsonObject json)
        {
            file.ReadJsonObject(json.Get<JsonObject>("file"));
            scale = json.Get<Point>("scale", new Point(1, 1));
            offset = json.Get<Point>("offset", new Point(0, 0));			
			intensity = json.Get<double>("intensity", 1);
            // The name is not read here and must already be set, because DefaultMode and the
            // background check below depend on it.
            mode = json.Get<string>("mode", DefaultMode);
			screen_map = json.Get<bool>("screen_map", false);
			
			if(name == "background" && mode == "background")
				mode = "hdri";
			
            return true;
        }

		public ImageBasedChannelState() {}

        public override string ToString()
        {
            return base.ToString() + "(" + GetHashCode().ToString() + ")";
        }

		protected override int GetHashCodeInternal()
		{
			// Uses Mode rather than the field, so an empty mode hashes the same as the default
			// mode.
			return name.GetHashCode() ^ file.GetHashCode() ^ scale.GetHashCode() ^ 
					offset.GetHashCode() ^ intensity.GetHashCode() ^ Mode.GetHashCode() ^ 
					screen_map.GetHashCode();			 
		}
    }
}
