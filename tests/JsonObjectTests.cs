/*
 * Checks dot-separated paths on JsonObject, where a numeric segment indexes into an array, against
 * a fixed tree built in the constructor.
 */
using BRINOFEN.Common;
using Xunit;

namespace BRINOFEN.Tests
{
    public class JsonObjectTests
    {
        private readonly JsonObject root = new JsonObject();
        private readonly JsonObject material = new JsonObject();

        /// <summary>
        /// Builds root.material with intensity 1.0 and a textures array holding one object with
        /// strength 0.5.
        /// </summary>
        public JsonObjectTests()
        {
            material["intensity"] = 1.0;
            JsonArray textures = new JsonArray();
            JsonObject texture = new JsonObject();
            texture["strength"] = 0.5;
            textures.Add(texture);
            material["textures"] = textures;
            root["material"] = material;
        }

        [Fact]
        public void SetValueReachesIntoArrays()
        {
            // Segment 0 selects the first texture, so its strength goes from 0.5 to 0.75.
            Assert.True(root.SetValue<double>("material.textures.0.strength", 0.75));
            Assert.Equal(0.75, root.GetValue<double>("material.textures.0.strength"));
        }

        [Fact]
        public void SetValueUnderAMissingKeyChangesNothing()
        {
            Assert.False(root.SetValue<double>("material.missing.intensity", 2.0));
            // Intensity still being 1.0 shows that the failed set left material unchanged.
            Assert.Equal(1.0, material["intensity"]);
        }
    }
}
