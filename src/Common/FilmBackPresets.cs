/*
 * Builds a three-level tree of camera sensor presets from a built-in table of comma-separated
 * rows. A root node holds one node per make, each make holds one node per category, and each
 * category holds the camera leaves with their sensor width and height. The constructor fills the
 * tree from cameraData at once, and Makes hands out its root. Grouping nodes are created on first
 * use through Node.Get, so makes and categories appear in the order they first occur in the table.
 * A small generic value wrapper that raises PropertyChanged when its value changes sits alongside.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace BRINOFEN.Common
{
	public class FilmBackPresets
	{						
		/// <summary>
		/// Generic tree node used for the root, make and category levels. It is not selectable, and
		/// its children live in a list that Get extends on demand.
		/// </summary>
		public class Node
		{			
			public string Name { get; set; }
			public bool IsSelectable { get; set; }			
			/// <summary>
			/// Exposes the live child list rather than a copy. Initialize relies on this to append
			/// camera leaves directly, bypassing Get and its lookup.
			/// </summary>
			public List<Node> Nodes { get { return nodes; } }
			
			/// <summary>
			/// Linear scan with ordinal, case-sensitive string equality. Returns the first child
			/// with that exact name, or null when none matches.
			/// </summary>
			private Node Find(string name)
			{
				foreach(var node in nodes)
				{
					if(node.Name == name)
						return node;
				}
				return null;
			}
			
			private Node Create(string name)
			{
				Node node = new Node(name);
				nodes.Add(node);
				return node;
			}
			
			/// <summary>
			/// Kept in insertion order; nothing here sorts it or removes entries.
			/// </summary>
			private List<Node> nodes = new List<Node>();		
						
			public Node(string name)
			{
				Name = name;
				IsSelectable = false;
			}
			
			/// <summary>
			/// Find-or-create: returns the existing child with this name, otherwise appends a new
			/// empty node and returns it. For example, calling Get("Canon") twice yields the same
			/// node and leaves only one child.
			/// </summary>
			public Node Get(string name)
			{
				Node node = Find(name);
				
				if(node == null)
					node = Create(name);
				
				return node;
			}
			
		    public object Self { get { return this; } }			        
			/// <summary>
			/// Base nodes have no tooltip; CameraNode overrides this with the sensor size.
			/// </summary>
			public virtual string ToolTip { get { return null; } }			
		}
		
		/// <summary>
		/// Leaf node for one camera. Unlike the grouping nodes it is selectable, and it keeps its
		/// make so it can build a display name, since nodes hold no link to their parent.
		/// </summary>
		public class CameraNode : Node
		{			
			public string Make { get; set; }
			/// <summary>
			/// Sensor width and height in millimetres, as parsed from the table row.
			/// </summary>
			public Size Size { get; set; }
			
			public CameraNode(string make, string name, Size size) : base(name)			
			{				
				Make = make;
				Size = size;
				IsSelectable = true;
			}
						
			public override string ToolTip
			{
				get
				{
					// Invariant culture formats the size as width and height separated by a comma,
					// with dots as decimal points. Replacing the comma turns 22.2,14.8 into "22.2
					// x 14.8 mm" whatever the user's locale.
					return Size.ToString(System.Globalization.CultureInfo.InvariantCulture).Replace(",", " x ") + " mm";
				}
			}
			
			public string DisplayName
			{
				get
				{
					// Rows of the Misc. pseudo-make show just their name, e.g. "Standard 135
					// 35mm"; other rows are prefixed with the make, e.g. "Canon EOS 5D".
					if(Make == "Misc.")
						return Name;
					
					return Make + " " + Name;
				}
			}
		}		
		
		/// <summary>
		/// Root of the tree, named "makes"; each Initialize call replaces it wholesale.
		/// </summary>
		private	Node makes;		
		
		public FilmBackPresets()
		{
			// Field initializers run before this body, so cameraData is already populated here.
			Initialize();
		}

		public Node Makes
		{
			get
			{
				// The constructor has already built the tree; this rebuilds it only if the field
				// is null.
				if(makes == null)
					Initialize();
					
				return makes;
			}
		}
					
		/// <summary>
		/// Parses every row of cameraData into the tree under a fresh root, discarding any previous
		/// tree.
		/// </summary>
		private void Initialize()
		{
			makes = new Node("makes");
			
			double w;
			double h;
			
			foreach(var entry in cameraData)
			{
				// Splitting on commas means no field can itself contain a comma.
				var elements = entry.Split(',');
				
				// Rows with fewer than five fields are skipped, and fields beyond the fifth are
				// ignored.
				if(elements.Length >= 5)
				{	
					string make = elements[0];
					string category = elements[1];
					string name = elements[2];
					string widthStr = elements[3];
					string heightStr = elements[4];
					// Reset for each row. These defaults never reach a node, because a row whose
					// numbers fail to parse is skipped by the check below.
					w = 32;
					h = 24;
					
					// All five fields must be non-empty and both sizes must parse. Because &&
					// short-circuits, the height is not parsed when the width fails.
					if(!string.IsNullOrEmpty(make) && !string.IsNullOrEmpty(category) && !string.IsNullOrEmpty(name) && 
                       !string.IsNullOrEmpty(widthStr) && !string.IsNullOrEmpty(heightStr) && 
                       Xml.Parse(widthStr, ref w) && Xml.Parse(heightStr, ref h))
					{
						// Make and category nodes are reused across rows via Get, but the camera
						// is appended without a lookup, so a repeated row produces two identical
						// leaves.
						Node makeNode = makes.Get(make);
						Node categoryNode = makeNode.Get(category);
						categoryNode.Nodes.Add(new CameraNode(make, name, new Size(w, h)));						
					}
				}
			}
		}
		
		/// <summary>
		/// One preset per row in the form make,category,name,width,height, with sizes in
		/// millimetres. Row order decides the order of makes, categories and cameras in the tree.
		/// </summary>
		private	readonly string[] cameraData = 
		{
            "Canon,DSLR,EOS 1000D,22.2,14.8",
            "Canon,DSLR,EOS 500D,22.3,14.9",
            "Canon,DSLR,EOS 450D,22.2,14.8",
            "Canon,DSLR,EOS 400D,22.2,14.8",
            "Canon,DSLR,EOS 350D,22.2,14.8",
            "Canon,DSLR,EOS 50D,22.3,14.9",
            "Canon,DSLR,EOS 40D,22.2,14.8",
            "Canon,DSLR,EOS 5D,35.8,23.9",
            "Canon,DSLR,EOS 5D Mark II,36.0,24.0",
            "Canon,DSLR,EOS 1D Mark III,28.1,18.7",
            "Canon,DSLR,EOS 1Ds Mark III,36.0,24.0",

            "Canon,Compact,Ixus 990IS,6.16,4.62",
            "Canon,Compact,Ixus 980IS,7.60,5.70",
            "Canon,Compact,Ixus 870IS,6.16,4.62",
            "Canon,Compact,Ixus 110IS,6.16,4.62",
            "Canon,Compact,Ixus 100IS,6.16,4.62",
            "Canon,Compact,Ixus 95IS,6.16,4.62",
            "Canon,Compact,PowerShot G10,7.60,5.70",
            "Canon,Compact,PowerShot SX200 IS,6.16,4.62",
            "Canon,Compact,PowerShot SX110 IS,6.16,4.62",
            "Canon,Compact,PowerShot SX10 IS,6.16,4.62",
            "Canon,Compact,PowerShot SX1 IS,6.16,4.62",
            "Canon,Compact,PowerShot D10,6.16,4.62",
            "Canon,Compact,PowerShot A2100,6.16,4.62",
            "Canon,Compact,PowerShot A1100,6.16,4.62",
            "Canon,Compact,PowerShot A480,6.16,4.62",

            "Fujifilm,DSLR,FinePix S5 Pro,23.0,15.5",

            "Fujifilm,Compact-DSLR,FinePix S9500,7.78,5.83",
            "Fujifilm,Compact-DSLR,FinePix S8100,6.16,4.62",
            "Fujifilm,Compact-DSLR,FinePix S7000,7.60,5.70",
            "Fujifilm,Compact-DSLR,FinePix S2000HD,6.16,4.62",
            "Fujifilm,Compact-DSLR,FinePix S1500,6.16,4.62",
            "Fujifilm,Compact-DSLR,FinePix S1000fd,6.16,4.62",
            "Fujifilm,Compact-DSLR,FinePix S100fs,6.16,4.62",

            "Fujifilm,Compact,BigJob HD-3W,5.76,4.29",
            "Fujifilm,Compact,FinePix Z200fd,6.16,4.62",
            "Fujifilm,Compact,FinePix Z100fd,5.76,4.29",
            "Fujifilm,Compact,FinePix Z33wp,6.16,4.62",
            "Fujifilm,Compact,FinePix Z30,6.16,4.62",
            "Fujifilm,Compact,FinePix Z20fd,6.16,4.62",
            "Fujifilm,Compact,FinePix J250,6.16,4.62",
            "Fujifilm,Compact,FinePix J150w,6.16,4.62",
            "Fujifilm,Compact,FinePix J120w,6.16,4.62",
            "Fujifilm,Compact,FinePix J110w,6.16,4.62",
            "Fujifilm,Compact,FinePix J100,6.16,4.62",
            "Fujifilm,Compact,FinePix J20,6.16,4.62",
            "Fujifilm,Compact,FinePix F200 EXR,7.78,5.83",
            "Fujifilm,Compact,FinePix F100fd EXR,7.78,5.83",
            "Fujifilm,Compact,FinePix F60fd,7.78,5.83",
            "Fujifilm,Compact,A150,6.16,4.62",
            "Fujifilm,Compact,A100,6.16,4.62",

            "Kodak,Compact,V1273,7.40,5.55",
            "Kodak,Compact,V1073,8.0,6.0",
            "Kodak,Compact,Z980,6.13,4.60",
            "Kodak,Compact,Z915,6.13,4.60",
            "Kodak,Compact,Z8612 IS,5.76,4.29",
            "Kodak,Compact,Z1085 IS,8.0,6.0",
            "Kodak,Compact,Z1015 IS,6.13,4.60",
            "Kodak,Compact,Z1012 IS,6.13,4.60",
            "Kodak,Compact,Z1285,7.40,5.55",
            "Kodak,Compact,M420,6.13,4.60",
            "Kodak,Compact,M380,6.16,4.62",
            "Kodak,Compact,M340,6.13,4.60",
            "Kodak,Compact,M320,5.76,4.29",
            "Kodak,Compact,M1093 IS,6.13,4.60",
            "Kodak,Compact,M1073 IS,6.13,4.60",
            "Kodak,Compact,M1063 IS,6.13,4.60",
            "Kodak,Compact,M1033,6.16,4.62",
            "Kodak,Compact,M893 IS,5.76,4.29",
            "Kodak,Compact,M883,5.76,4.29",
            "Kodak,Compact,M863,5.76,4.29",
            "Kodak,Compact,M763,5.76,4.29",
            "Kodak,Compact,C180,6.16,4.62",
            "Kodak,Compact,C140,5.76,4.29",
            "Kodak,Compact,C1013,6.16,4.62",
            "Kodak,Compact,C913,5.76,4.29",
            "Kodak,Compact,C813,5.76,4.29",

            "Leica,DSLR,Digilux3,18.0,13.5",
            "Leica,DSLR,V-Lux 1,7.18,5.32",

            "Leica,Compact,C-Lux 2,5.75,4.31",
            "Leica,Compact,C-Lux 3,6.13,4.60",
            "Leica,Compact,D-Lux 3,8.50,4.78",
            "Leica,Compact,D-Lux 4,8.0,6.0",
            "Leica,Compact,M8,27.0,18.0",
            "Leica,Compact,M8.2,27.0,18.0",

            "Nikon,DSLR,D3x,35.9,24.0",
            "Nikon,DSLR,D3,36.0,23.9",
            "Nikon,DSLR,D1,23.7,15.6",
            "Nikon,DSLR,D1H,23.7,15.6",
            "Nikon,DSLR,D1X,23.7,15.6",
            "Nikon,DSLR,D700,36.0,23.9",
            "Nikon,DSLR,D300,23.6,15.8",
            "Nikon,DSLR,D200,23.6,15.8",
            "Nikon,DSLR,D100,23.7,15.6",
            "Nikon,DSLR,D90,23.6,15.8",
            "Nikon,DSLR,D80,23.6,15.8",
            "Nikon,DSLR,D70,23.7,15.6",
            "Nikon,DSLR,D5000,23.6,15.8",
            "Nikon,DSLR,D60,23.6,15.8",
            "Nikon,DSLR,D40,23.6,15.8",

            "Nikon,Compact,COOLPIX P6000,7.6,5.7",
            "Nikon,Compact,COOLPIX P5100,7.4,5.55",
            "Nikon,Compact,COOLPIX P90,6.13,4.60",
            "Nikon,Compact,COOLPIX P80,6.13,4.60",
            "Nikon,Compact,COOLPIX P60,5.76,4.29",
            "Nikon,Compact,COOLPIX P50,5.76,4.29",
            "Nikon,Compact,COOLPIX S710,7.4,5.55",
            "Nikon,Compact,COOLPIX S630,6.13,4.60",
            "Nikon,Compact,COOLPIX S620,6.13,4.60",
            "Nikon,Compact,COOLPIX S610c,6.13,4.60",
            "Nikon,Compact,COOLPIX S610,6.13,4.60",
            "Nikon,Compact,COOLPIX S600,6.13,4.60",
            "Nikon,Compact,COOLPIX S560,6.13,4.60",
            "Nikon,Compact,COOLPIX S520,5.76,4.29",
            "Nikon,Compact,COOLPIX S230,6.16,4.62",
            "Nikon,Compact,COOLPIX S220,6.13,4.60",
            "Nikon,Compact,COOLPIX S210,5.76,4.29",
            "Nikon,Compact,COOLPIX S60,6.16,4.62",
            "Nikon,Compact,COOLPIX S52c,5.76,4.29",
            "Nikon,Compact,COOLPIX S52,5.76,4.29",
            "Nikon,Compact,COOLPIX L100,6.13,4.60",
            "Nikon,Compact,COOLPIX L20,6.16,4.62",
            "Nikon,Compact,COOLPIX L19,5.76,4.29",
            "Nikon,Compact,COOLPIX L18,5.76,4.29",
            "Nikon,Compact,COOLPIX L16,5.76,4.29",

            "Olympus,DSLR,E3,17.3,13.0",
            "Olympus,DSLR,E30,17.3,13.0",
            "Olympus,DSLR,E620,17.3,13.0",
            "Olympus,DSLR,E520,17.3,13.0",
            "Olympus,DSLR,E450,17.3,13.0",
            "Olympus,DSLR,E420,17.3,13.0",
            "Olympus,DSLR,Evolt E510,17.3,13.0",
            "Olympus,DSLR,Evolt E410,17.3,13.0",

            "Olympus,Compact,FE5010,6.13,4.60",
            "Olympus,Compact,FE3010,6.13,4.60",
            "Olympus,Compact,FE3000,6.13,4.60",
            "Olympus,Compact,FE45,6.13,4.60",
            "Olympus,Compact,FE25,6.13,4.60",
            "Olympus,Compact,FE370,5.68,4.26",
            "Olympus,Compact,FE360,5.68,4.26",
            "Olympus,Compact,FE20,5.68,4.26",
            "Olympus,Compact,Stylus 9000,6.13,4.60",
            "Olympus,Compact,Stylus 7000,6.13,4.60",
            "Olympus,Compact,Stylus 550WP,6.13,4.60",
            "Olympus,Compact,Stylus 1040,5.68,4.26",
            "Olympus,Compact,Stylus 1010,6.13,4.60",
            "Olympus,Compact,Stylus 840,5.68,4.26",
            "Olympus,Compact,Stylus 1020,6.13,4.60",
            "Olympus,Compact,Stylus though 8000,6.13,4.60",
            "Olympus,Compact,Stylus though 6000,",
            "Olympus,Compact,Stylus 1050SW,6.13,4.60",
            "Olympus,Compact,Stylus 1030SW,5.68,4.26",
            "Olympus,Compact,Stylus 850SW,5.68,4.26",
            "Olympus,Compact,Stylus 790SW,6.13,4.60",
            "Olympus,Compact,SP 590UZ,6.13,4.60",
            "Olympus,Compact,SP 570UZ,6.13,4.60",
            "Olympus,Compact,SP 565UZ,6.13,4.60",

            "Sigma,DSLR,SD15,20.7,13.8",
            "Sigma,DSLR,SD15,20.7,13.8",
            "Sigma,Compact,DP1,20.7,13.8",
            "Sigma,Compact,DP2,20.7,13.8",

            "Sony,DSLR,A900,35.9,24.0",
            "Sony,DSLR,A700,23.5,15.7",
            "Sony,DSLR,A350,23.5,15.6",
            "Sony,DSLR,A300,23.6,15.8",
            "Sony,DSLR,A200,23.6,15.8",

            "Sony,Compact-DSLR,Cyber-shot DSC-HX1,5.96,4.45",
            "Sony,Compact-DSLR,Cyber-shot DSC-H50,6.16,4.62",
            "Sony,Compact-DSLR,Cyber-shot DSC-H20,6.16,4.62",
            "Sony,Compact-DSLR,Cyber-shot DSC-H10,5.76,4.29",

            "Sony,Compact,Cyber-shot DSC-W300,7.6,5.7",
            "Sony,Compact,Cyber-shot DSC-W290,6.16,4.62",
            "Sony,Compact,Cyber-shot DSC-W275,6.16,4.62",
            "Sony,Compact,Cyber-shot DSC-W270,6.16,4.62",
            "Sony,Compact,Cyber-shot DSC-W230,6.16,4.62",
            "Sony,Compact,Cyber-shot DSC-W215,6.16,4.62",
            "Sony,Compact,Cyber-shot DSC-W210,6.16,4.62",
            "Sony,Compact,Cyber-shot DSC-W170,6.16,4.62",
            "Sony,Compact,Cyber-shot DSC-T90,6.16,4.62",
            "Sony,Compact,Cyber-shot DSC-T900,6.16,4.62",
            "Sony,Compact,Cyber-shot DSC-T77,6.16,4.62",
            "Sony,Compact,Cyber-shot DSC-T700,6.16,4.62",
            "Sony,Compact,Cyber-shot DSC-S980,6.16,4.62",
            "Sony,Compact,Cyber-shot DSC-S950,6.16,4.62",
            "Sony,Compact,Cyber-shot DSC-S930,6.16,4.62",

			"Misc.,Cinema,CinemaScope,21.95,18.6",
			"Misc.,Cinema,Cinerama,25.32,28.35",
			"Misc.,Compact,APS H (High Definition),30.2,16.7",
			"Misc.,Compact,APS C (Classic),25.1,16.7",
			"Misc.,Compact,APS P (Panoramic),30.2,9.5",
			"Misc.,SLR,Standard 135 35mm,36.0,24.0",
		};
	}
	
	/// <summary>
	/// Wraps a single value and notifies PropertyChanged listeners, with the property name "Value",
	/// whenever the setter stores something new.
	/// </summary>
	internal class ObservableValue<T> : INotifyPropertyChanged
	{
		private T value;
		public T Value
		{
			get { return value; }
			set 
			{ 
				// Compares using the stored value's Equals. While the stored value is null, every
				// assignment, including null again, counts as a change and raises the event.
				if(this.value == null || !this.value.Equals(value))
				{
					this.value = value; 
					// Copied to a local so that a listener removed between the null check and the
					// call cannot cause a null invocation.
					PropertyChangedEventHandler handler = PropertyChanged;
					
					if(handler != null)
						handler(this, new PropertyChangedEventArgs("Value"));
				}
			}
		}
		
		public event PropertyChangedEventHandler PropertyChanged;
	}
}
