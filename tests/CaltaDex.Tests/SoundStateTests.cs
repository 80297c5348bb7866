using Xunit;

namespace CaltaDex.Tests
{
    public class SoundStateTests
    {
        [Fact]
        public void EnvVolumeChangeNeedsARegisteredSound()
        {
            SetEnvValue env = new SetEnvValue();
            env.SetVolumeEnvValue(50, 100);
            Assert.Null(env.EnvValue);

            env.RegisierEnvValue("rain", 0, 80, 0);
            env.SetVolumeEnvValue(50, 100);
            Assert.Equal(50, env.EnvValue.VolumeValue);
            Assert.Equal(100, env.EnvValue.FadeTime);
        }
    }
}
