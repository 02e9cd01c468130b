/*
 * Holds a scene's environment settings: sky dome, physical sun and sky, ground plane and
 * image-based lighting channels. It moves them between a JSON object, a plain-text atmosphere file
 * and a combined hash. OnWriteJsonObject skips the whole block while Empty is true and skips most
 * keys whose value still equals its default. OnReadJsonObject fills any missing key with that same
 * default, so the field initializers, Empty, the write conditions and the read defaults must all
 * agree. ReadSkyFile picks the yes/no and numeric lines out of a file and assigns them by
 * position, in the order WriteSkyFile writes them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media;
using System.Globalization;
using BRINOFEN.ObjectModel.Actions;
using BRINOFEN.Common;

namespace BRINOFEN.ObjectModel.State 
{
    /// <summary>
    /// Environment block of a scene state; the base class supplies name and calls the JSON hooks
    /// below.
    /// </summary>
    public class EnvironmentState : AbstractState
    {
        /// <summary>
        /// No range or consistency checks are made, so every combination of values counts as valid.
        /// </summary>
        public override Boolean IsValid
        {
            get { return true; }
        }

        /// <summary>
        /// True only when every field still equals its initializer value and every nested object
        /// reports Empty. Comparisons use exact double equality, so a value that differs only by
        /// rounding counts as changed. A field added to the class needs a matching clause here, or
        /// a state holding only that change will not be written to JSON.
        /// </summary>
        public Boolean Empty
        {
            get
            {
                return name == String.Empty 
                    && env_type == "skydome"
                    && sun_enabled == false
                    && skydome_intensity == 10000.0
                    && skydome_colorsource == "app"
                    && skydome_zenith == Colors.White
                    && skydome_horizon == Colors.White
                    && skydome_gradient == 45.0
                    && time == 9.5
                    && day == 70
                    && year == 2010
                    && gmt == -5.0
                    && latitude == 40.783
                    && longitude == -73.967
                    && rotation == 0.0
                    && sun_power == 1.0
                    && sun_temperature == 5777.0
                    && sky_intensity == 1.0
                    && planet_reflectance == 25.0
                    && ozone == 0.4
                    && water == 2.0
                    && turbidity_coefficient == 0.04
                    && wavelength_exponent == 1.2
                    && reflectance == 80.0
                    && asymmetry == 0.7
                    && groundplane_mode == "off"
                    && groundplane_color == Colors.Gray
                    && groundplane_diameter == 1000.0
                    && groundplane_elevation == 0.0
                    && groundplane_mxm.Empty == true
                    && ibl_sky_type == "physicalsky"
                    && use_interpolation == true
                    && ibl_intensity == 1.0
                    && background.Empty == true
                    && illumination.Empty == true
                    && reflection.Empty == true
                    && refraction.Empty == true;
            }
        }

        /// <summary>
        /// Environment kind; only the value "skydome" is treated as the default when writing.
        /// </summary>
        public string env_type = "skydome";

        /// <summary>
        /// Sky dome and sun settings; each initializer is repeated as a literal in Empty,
        /// OnWriteJsonObject and OnReadJsonObject.
        /// </summary>
        public Boolean sun_enabled = false;
        public double skydome_intensity = 10000.0;
        public string skydome_colorsource = "app";
        public Color skydome_zenith = Colors.White;
        public Color skydome_horizon = Colors.White;
        public double skydome_gradient = 45.0;

        /// <summary>
        /// Time of day, written with six decimals in the atmosphere file.
        /// </summary>
        public double time = 9.5;
        /// <summary>
        /// Day of year, read and written as an integer.
        /// </summary>
        public int day = 70;
        public int year = 2010;
        /// <summary>
        /// Offset used by the atmosphere file's GMT line, written there without a fixed number
        /// format.
        /// </summary>
        public double gmt = -5.0;
        public double latitude = 40.783;
        public double longitude = -73.967;
        /// <summary>
        /// The atmosphere file header labels this 0-360, but no range is enforced here.
        /// </summary>
        public double rotation = 0.0;
        public double sun_power = 1.0;
        public double sun_temperature = 5777.0;
        public double sky_intensity = 1.0;
        /// <summary>
        /// Kept as a percentage while the atmosphere file holds a fraction: ReadSkyFile turns 0.25
        /// into 25.0 and WriteSkyFile turns 25.0 back into 0.250000.
        /// </summary>
        public double planet_reflectance = 25.0;
        public double ozone = 0.4;
        public double water = 2.0;
        public double turbidity_coefficient = 0.04;
        public double wavelength_exponent = 1.2;
        /// <summary>
        /// Aerosol albedo as a percentage, scaled like planet_reflectance: a file value of 0.8 is
        /// stored as about 80.
        /// </summary>
        public double reflectance = 80.0;
        public double asymmetry = 0.7;

        /// <summary>
        /// Ground plane settings; groundplane_mxm is serialized as a nested object and only when it
        /// is not Empty.
        /// </summary>
        public string groundplane_mode = "off";
        public Color groundplane_color = Colors.Gray;
        public double groundplane_diameter = 1000.0;
        public double groundplane_elevation = 0.0;
        public FileName groundplane_mxm = new FileName();

        public string ibl_sky_type = "physicalsky";
        public Boolean use_interpolation = true;
        public double ibl_intensity = 1.0;
        /// <summary>
        /// The four image-based channels, each built with its own channel name; they serialize
        /// themselves and are compared through their own Empty.
        /// </summary>
        public ImageBasedChannelState background = new ImageBasedChannelState("background");
        public ImageBasedChannelState illumination = new ImageBasedChannelState("illumination");
        public ImageBasedChannelState reflection = new ImageBasedChannelState("reflection");
        public ImageBasedChannelState refraction = new ImageBasedChannelState("refraction");

        /// <summary>
        /// Field initializers run before this body, so the background channel ends up in "hdri"
        /// mode while the other three keep the mode ImageBasedChannelState gives them.
        /// </summary>
        public EnvironmentState()
            :base()
        {
            background.mode = "hdri";
        }

        #region AbstractState interface

        /// <summary>
        /// Adds an "environment" object to json only when some value differs from its default. The
        /// third argument of each Set is the include condition, so a value equal to its default is
        /// left out and comes back from the read default.
        /// </summary>
        protected override void OnWriteJsonObject(ref JsonObject json)
        {
            if (Empty == false)
            {
                var environment = new JsonObject();

                // The name is written only when it is non-empty.
                environment.Set("name", name, name.IsNullOrEmpty() == false);
                environment.Set("env_type", env_type, !(env_type == "skydome"));
                environment.Set("sun_enabled", sun_enabled, sun_enabled == true);
                environment.Set("skydome_intensity", skydome_intensity, !(skydome_intensity == 10000.0));
                environment.Set("skydome_colorsource", skydome_colorsource, !(skydome_colorsource == "app"));
                environment.Set("skydome_zenith", skydome_zenith, !(skydome_zenith == Colors.White));
                environment.Set("skydome_horizon", skydome_horizon, !(skydome_horizon == Colors.White));
                environment.Set("skydome_gradient", skydome_gradient, !(skydome_gradient == 45.0));
                environment.Set("time", time, !(time == 9.5));
                environment.Set("day", day, !(day == 70));
                environment.Set("year", year, !(year == 2010));
                environment.Set("gmt", gmt, !(gmt == -5.0));
                environment.Set("latitude", latitude, !(latitude == 40.783));
                environment.Set("longitude", longitude, !(longitude == -73.967));
                environment.Set("rotation", rotation, !(rotation == 0.0));
                environment.Set("sun_power", sun_power, !(sun_power == 1.0));
                environment.Set("sun_temperature", sun_temperature, !(sun_temperature == 5777.0));
                environment.Set("sky_intensity", sky_intensity, !(sky_intensity == 1.0));
                environment.Set("planet_reflectance", planet_reflectance, !(planet_reflectance == 25.0));
                environment.Set("ozone", ozone, !(ozone == 0.4));
                environment.Set("water", water, !(water == 2.0));
                environment.Set("turbidity_coefficient", turbidity_coefficient, !(turbidity_coefficient==0.04));
                environment.Set("wavelength_exponent", wavelength_exponent, !(wavelength_exponent==1.2));
                environment.Set("reflectance", reflectance, !(reflectance==80.0));
                environment.Set("asymmetry", asymmetry, !(asymmetry==0.7));
                environment.Set("groundplane_mode", groundplane_mode, !(groundplane_mode == "off"));
                environment.Set("groundplane_color", groundplane_color, !(groundplane_color == Colors.Gray));
                environment.Set("groundplane_diameter", groundplane_diameter, !(groundplane_diameter == 1000.0));
                environment.Set("groundplane_elevation", groundplane_elevation, !(groundplane_elevation == 0.0));
                // The ground plane file is stored as its own nested JSON object.
                environment.Set("groundplane_mxm", groundplane_mxm.ToJsonObject(), !(groundplane_mxm.Empty == true));
                environment.Set("ibl_sky_type", ibl_sky_type, !(ibl_sky_type == "physicalsky"));
                environment.Set("use_interpolation", use_interpolation, !(use_interpolation == true));
                environment.Set("ibl_intensity", ibl_intensity, !(ibl_intensity == 1.0));
                // The channel states are passed with no include condition, unlike the scalar
                // fields above.
                environment.Set("background", background);
                environment.Set("illumination", illumination);
                environment.Set("reflection", reflection);
                environment.Set("refraction", refraction);

                // The block is attached only after every key is set.
                json.Set("environment", environment);
            }
        }

        /// <summary>
        /// Reads the "environment" object. If it is missing or empty, nothing is assigned and the
        /// current values remain as they are. Otherwise every field is reassigned, and any key
        /// absent from the object takes the same default it has as an initializer. The method
        /// returns true in both cases.
        /// </summary>
        protected override Boolean OnReadJsonObject(JsonObject json)
        {
            var environment = json.Get<JsonObject>("environment");
            if(environment.IsEmpty() == false)
            {
                // Each default below must match the field initializer and the write condition, or
                // a value that was skipped on write comes back different.
                name = environment.Get<string>("name",String.Empty);
                env_type = environment.Get<string>("env_type", "skydome");
                sun_enabled = environment.Get<Boolean>("sun_enabled", false);
                skydome_intensity = environment.Get<double>("skydome_intensity", 10000.0);
                skydome_colorsource = environment.Get<string>("skydome_colorsource", "app");
                skydome_zenith = environment.Get<Color>("skydome_zenith", Colors.White);
                skydome_horizon = environment.Get<Color>("skydome_horizon", Colors.White);
                skydome_gradient = environment.Get<double>("skydome_gradient", 45.0);
                time = environment.Get<double>("time", 9.5);
                day = environment.Get<int>("day", 70);
                year = environment.Get<int>("year", 2010);
                gmt = environment.Get<double>("gmt", -5.0);
                latitude = environment.Get<double>("latitude", 40.783);
                longitude = environment.Get<double>("longitude", -73.967);
                rotation = environment.Get<double>("rotation", 0.0);
                sun_power = environment.Get<double>("sun_power", 1.0);
                sun_temperature = environment.Get<double>("sun_temperature", 5777.0);
                sky_intensity = environment.Get<double>("sky_intensity", 1.0);
                planet_reflectance = environment.Get<double>("planet_reflectance", 25.0);
                ozone = environment.Get<double>("ozone", 0.4);
                water = environment.Get<double>("water", 2.0);
                turbidity_coefficient = environment.Get<double>("turbidity_coefficient", 0.04);
                wavelength_exponent = environment.Get<double>("wavelength_exponent", 1.2);
                reflectance = environment.Get<double>("reflectance", 80.0);
                asymmetry = environment.Get<double>("asymmetry", 0.7);
                groundplane_mode = environment.Get<string>("groundplane_mode", "off");
                groundplane_color = environment.Get<Color>("groundplane_color", Colors.Gray);
                groundplane_diameter = environment.Get<double>("groundplane_diameter", 1000.0);
                groundplane_elevation = environment.Get<double>("groundplane_elevation", 0.0);                
                // Nested objects read their own sub-object instead of being replaced.
                groundplane_mxm.ReadJsonObject(environment.Get<JsonObject>("groundplane_mxm"));                
                ibl_sky_type = environment.Get<string>("ibl_sky_type", "physicalsky");
                use_interpolation = environment.Get<Boolean>("use_interpolation", true);
                ibl_intensity = environment.Get<double>("ibl_intensity", 1.0);
                // The channels load from sub-objects keyed by their channel names.
                background.ReadJsonObject(environment.Get<JsonObject>("background"));
                illumination.ReadJsonObject(environment.Get<JsonObject>("illumination"));
                reflection.ReadJsonObject(environment.Get<JsonObject>("reflection"));
                refraction.ReadJsonObject(environment.Get<JsonObject>("refraction"));
            }

            // Reports success even when no environment block was present.
            return true;
        }

        #endregion

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override String ToString()
        {
            // Appends the hash code, so two states holding equal values print the same suffix.
            return base.ToString() + "(" + GetHashCode().ToString() + ")";
        }

        /// <summary>
        /// Combines every field's hash with XOR, so the order of terms does not matter. A field
        /// left out of this expression has no effect on the result.
        /// </summary>
        protected override int GetHashCodeInternal()
        {
            return name.GetHashCode()
                ^ env_type.GetHashCode()
                ^ sun_enabled.GetHashCode()
                ^ skydome_intensity.GetHashCode()
                ^ skydome_colorsource.GetHashCode()
                ^ skydome_zenith.GetHashCode()
                ^ skydome_horizon.GetHashCode()
                ^ skydome_gradient.GetHashCode()
                ^ time.GetHashCode()
                ^ day.GetHashCode()
                ^ year.GetHashCode()
                ^ gmt.GetHashCode()
                ^ latitude.GetHashCode()
                ^ longitude.GetHashCode()
                ^ rotation.GetHashCode()
                ^ sun_power.GetHashCode()
                ^ sun_temperature.GetHashCode()
                ^ sky_intensity.GetHashCode()
                ^ planet_reflectance.GetHashCode()
                ^ ozone.GetHashCode()
                ^ water.GetHashCode()
                ^ turbidity_coefficient.GetHashCode()
                ^ wavelength_exponent.GetHashCode()
                ^ reflectance.GetHashCode()
                ^ asymmetry.GetHashCode()
                ^ groundplane_mode.GetHashCode()
                ^ groundplane_color.GetHashCode()
                ^ groundplane_diameter.GetHashCode()
                ^ groundplane_elevation.GetHashCode()
                ^ groundplane_mxm.GetHashCode()
                ^ ibl_sky_type.GetHashCode()
                ^ use_interpolation.GetHashCode()
                ^ ibl_intensity.GetHashCode()
                ^ background.GetHashCode()
                ^ illumination.GetHashCode()
                ^ reflection.GetHashCode()
                ^ refraction.GetHashCode()
                ;
        }

        /// <summary>
        /// Loads sun and atmosphere values from a text file. It keeps only lines that begin with
        /// yes/no or that parse as a number, then maps them by position. Exactly 17 such lines are
        /// required, in WriteSkyFile's order: version, longitude, latitude, day, time, GMT,
        /// rotation, sun yes/no, temperature, power, planet reflectance, ozone, water, two
        /// turbidity values, aerosol albedo and asymmetry. A failure returns false with a message
        /// in status, but fields assigned before the failing one keep their new values.
        /// </summary>
        public Boolean ReadSkyFile(FileInfo info, ref string status)
        {
            // Cleared first, so a caller sees an empty status after success.
            status = string.Empty;

            // The name is taken from the file name, extension included, before any parsing, so it
            // changes even when the read fails.
            name = info.Name;
            using (var reader = info.OpenText())
            {
                string line = String.Empty;

                // Candidate value lines, in file order.
                List<string> parameters = new List<string>();
                // Scratch targets used only to test whether a line parses; the parsed values are
                // discarded here.
                double val = 0.0;
                int ival = 0;
                while (!reader.EndOfStream)
                {
                    line = reader.ReadLine();

                    // Blank lines are skipped and never counted.
                    if (!String.IsNullOrEmpty(line))
                    {
                        // Lowercased so that the "YES"/"NO" written by WriteSkyFile match the
                        // lowercase checks below.
                        line = line.ToLower();
                        if (line.StartsWith("yes") || line.StartsWith("no"))
                            parameters.Add(line);

                        // A line is kept when it parses as either a double or an int.
                        if (Xml.Parse(line, ref val) || Xml.Parse(line, ref ival))
                            parameters.Add(line);
                    }
                }

                // Any other count means the positions below would not line up with the expected
                // values, so the file is rejected before any field is assigned.
                if (parameters.Count != 17)
                {
                    status = "the file has an invalid number of parameters";
                    return false;
                }

                // Reused for every numeric field; each one is copied out right after a successful
                // parse.
                double value = 0.0;
                int ivalue = 0;

                //longitude
                if (!Xml.Parse(parameters[1], ref value))
                {
                    // Index 0 holds the file version and is never read; longitude starts at index
                    // 1.
                    status = "failed to parse longitude";
                    return false;
                }
                // Each field is assigned right after its own parse, so earlier fields are already
                // updated if a later parse fails.
                longitude = value;

                //latitude
                if (!Xml.Parse(parameters[2], ref value))
                {
                    status = "failed to parse latitude";
                    return false;
                }
                latitude = value;

                //day
                if (!Xml.Parse(parameters[3], ref ivalue))
                {
                    status = "failed to parse day of year";
                    return false;
                }
                // Day goes through the int overload, so a value with a fraction part fails here.
                day = ivalue;

                //time
                if (!Xml.Parse(parameters[4], ref value))
                {
                    status = "failed to parse time of day";
                    return false;
                }
                time = value;

                //gmt
                if (!Xml.Parse(parameters[5], ref value))
                {
                    status = "failed to parse scene gmt";
                    return false;
                }
                gmt = value;

                //rotation
                if (!Xml.Parse(parameters[6], ref value))
                {
                    status = "failed to parse scene rotation";
                    return false;
                }
                // Rotation is copied as read; nothing brings it into the 0-360 range.
                rotation = value;

                //enabled
                if (parameters[7] == "yes")
                    sun_enabled = true;
                else if (parameters[7] == "no")
                    sun_enabled = false;
                else
                {
                    // Reached when the eighth value line is neither yes nor no, for example when a
                    // number occupies that position.
                    status = "failed to parse sun-enabled status";
                    return false;
                }

                //sun temperature
                if (!Xml.Parse(parameters[8], ref value))
                {
                    status = "failed to parse sun temperature";
                    return false;
                }
                sun_temperature = value;

                //sun power
                if (!Xml.Parse(parameters[9], ref value))
                {
                    status = "failed to parse sun power (i.e. sun multiplier)";
                    return false;
                }
                sun_power = value;

                //planet reflectance
                if (!Xml.Parse(parameters[10], ref value))
                {
                    status = "failed to parse planet reflectance";
                    return false;
                }
                // The file holds a fraction; it is stored as a percentage to match
                // planet_reflectance's default of 25.0.
                planet_reflectance = value * 100.0;

                //ozone
                if (!Xml.Parse(parameters[11], ref value))
                {
                    status = "failed to parse ozone";
                    return false;
                }
                ozone = value;

                //water
                if (!Xml.Parse(parameters[12], ref value))
                {
                    status = "failed to parse water";
                    return false;
                }
                water = value;

                //turbidity angstrom
                if (!Xml.Parse(parameters[13], ref value))
                {
                    status = "failed to parse turbidity coefficient (i.e. angstrom turbidity)";
                    return false;
                }
                turbidity_coefficient = value;

                //turbidity wavelength
                if (!Xml.Parse(parameters[14], ref value))
                {
                    status = "failed to parse wavelength exponent (i.e. wavelength turbidity)";
                    return false;
                }
                wavelength_exponent = value;

                //reflectance
                if (!Xml.Parse(parameters[15], ref value))
                {
                    status = "failed to parse reflectance (i.e. aerosol albedo)";
                    return false;
                }
                // Aerosol albedo is scaled the same way: 0.8 in the file becomes about 80 here.
                reflectance = (value * 100.0);

                //asymmetry
                if (!Xml.Parse(parameters[16], ref value))
                {
                    status = "failed to parse asymmetry";
                    return false;
                }
                asymmetry = value;
            }

            // Success requires all 16 value positions to have parsed.
            return true;
        }

        /// <summary>
        /// Writes the current values in the layout ReadSkyFile expects: comment lines, headers and
        /// blank lines are dropped on read, leaving the 17 value lines in order. A null or
        /// read-only stream returns false with a status message; on success status is left
        /// unchanged. Disposing the StreamWriter flushes it and also closes the caller's stream.
        /// </summary>
        public Boolean WriteSkyFile(Stream stream, ref string status)
        {
            if (stream != null && stream.CanWrite)
            {
                using (StreamWriter sw = new StreamWriter(stream))
                {
                    sw.WriteLine("######### MAXWELL ATMOSPHERE FILE ###############");
                    sw.WriteLine();
                    sw.WriteLine();
                    sw.WriteLine();

                    sw.WriteLine("##############");
                    sw.WriteLine("## LOCATION ##");
                    sw.WriteLine("##############");
                    sw.WriteLine();
                    sw.WriteLine("// File Version");
                    // This version line becomes position 0 when the file is read back and is
                    // skipped there.
                    sw.WriteLine("1.0");
                    sw.WriteLine("// Longitude");
                    // Invariant culture keeps the decimal point a period regardless of the
                    // machine's locale; 40.783 is written as 40.783000.
                    sw.WriteLine(longitude.ToString("0.000000", CultureInfo.InvariantCulture));
                    sw.WriteLine("// Latitude");
                    sw.WriteLine(latitude.ToString("0.000000", CultureInfo.InvariantCulture));
                    sw.WriteLine("// Day");
                    // Written as a plain integer, so it reads back through the int parse.
                    sw.WriteLine(day.ToString(CultureInfo.InvariantCulture));
                    sw.WriteLine("// Time");
                    sw.WriteLine(time.ToString("0.000000", CultureInfo.InvariantCulture));
                    sw.WriteLine("// GMT");
                    // No fixed format here, so -5.0 is written as -5.
                    sw.WriteLine(gmt.ToString(CultureInfo.InvariantCulture));
                    sw.WriteLine("// Rotation(0-360)");
                    sw.WriteLine(rotation.ToString("0.000000", CultureInfo.InvariantCulture));
                    sw.WriteLine();
                    sw.WriteLine();

                    sw.WriteLine("##############");
                    sw.WriteLine("## SUN DATA ##");
                    sw.WriteLine("##############");
                    sw.WriteLine();
                    sw.WriteLine("// Use sun (YES/NO)");
                    // Uppercase on disk; ReadSkyFile lowercases lines before comparing them with
                    // yes/no.
                    sw.WriteLine(sun_enabled == true ? "YES" : "NO");
                    sw.WriteLine("// Temperature in kelvins. 5777K is the closest value to sun spectral");
                    sw.WriteLine(sun_temperature.ToString("0.000000", CultureInfo.InvariantCulture));
                    sw.WriteLine("// Total power refered to the Earth's sun");
                    sw.WriteLine(sun_power.ToString("0.000000", CultureInfo.InvariantCulture));
                    sw.WriteLine();

                    sw.WriteLine("#################");
                    sw.WriteLine("## PLANET DATA ##");
                    sw.WriteLine("#################");
                    sw.WriteLine();
                    sw.WriteLine("// Planet reflectance");
                    // Percentage back to fraction: 25.0 becomes 0.250000.
                    sw.WriteLine((planet_reflectance * 0.01).ToString("0.000000", CultureInfo.InvariantCulture));
                    sw.WriteLine();

                    sw.WriteLine("#####################");
                    sw.WriteLine("## ATMOSPHERE DATA ##");
                    sw.WriteLine("#####################");
                    sw.WriteLine();
                    sw.WriteLine("// Ozone");
                    sw.WriteLine(ozone.ToString("0.000000", CultureInfo.InvariantCulture));
                    sw.WriteLine("// Water");
                    sw.WriteLine(water.ToString("0.000000", CultureInfo.InvariantCulture));
                    sw.WriteLine("// Angstrom Turbidity");
                    sw.WriteLine(turbidity_coefficient.ToString("0.000000", CultureInfo.InvariantCulture));
                    sw.WriteLine("// Wavelength Turbidity");
                    sw.WriteLine(wavelength_exponent.ToString("0.000000", CultureInfo.InvariantCulture));
                    sw.WriteLine("// Aerosol albedo");
                    // Aerosol albedo from percentage to fraction: 80.0 becomes 0.800000.
                    sw.WriteLine((reflectance * 0.01).ToString("0.000000", CultureInfo.InvariantCulture));
                    sw.WriteLine("// Asimmetry");
                    sw.WriteLine(asymmetry.ToString("0.000000", CultureInfo.InvariantCulture));
                    sw.WriteLine();

                    // Returning inside the using block still disposes the writer, which flushes
                    // the text to the stream.
                    return true;
                }
            }
            else
            {
                // The stream is left untouched when it cannot be written.
                status = "the stream could not be written to";
                return false;
            }
        }
    }
}
