using UnityEngine;

/// <summary>
/// Loudness and pitch of what an AudioSource is playing now, read from its output samples and
/// spectrum (channel 0).
/// </summary>
public static class AudioSourceX
{
	private const float MinDB = -160f;
	private const int SpectrumSize = 1024;
	private const float PeakThreshold = 0.02f;

	/// <summary>
	/// Root mean square of the last sampleCount output samples, 0 for silence and up to 1.
	/// sampleCount must be a power of two.
	/// </summary>
	public static float GetRMS(this AudioSource audioSource, int sampleCount)
	{
		float[] samples = new float[sampleCount];
		audioSource.GetOutputData(samples, 0);
		float sum = 0f;
		for (int i = 0; i < sampleCount; i++)
		{
			sum += samples[i] * samples[i];
		}
		return Mathf.Sqrt(sum / sampleCount);
	}

	/// <summary>
	/// The RMS in decibels against referenceValue (an RMS equal to it gives 0 dB), no lower
	/// than -160 dB, which is also the value for silence.
	/// </summary>
	public static float GetDB(this AudioSource audioSource, int sampleCount, float referenceValue)
	{
		float rms = audioSource.GetRMS(sampleCount);
		if (rms <= 0f)
		{
			return MinDB;
		}
		return Mathf.Max(MinDB, 20f * Mathf.Log10(rms / referenceValue));
	}

	/// <summary>
	/// The frequency in Hz of the strongest band of the spectrum, refined between its neighbours;
	/// 0 when no band is above a small threshold (silence).
	/// </summary>
	public static float GetPitch(this AudioSource audioSource)
	{
		float[] spectrum = new float[SpectrumSize];
		audioSource.GetSpectrumData(spectrum, 0, FFTWindow.BlackmanHarris);
		int maxIndex = 0;
		float maxValue = 0f;
		for (int i = 0; i < SpectrumSize; i++)
		{
			if (spectrum[i] > maxValue && spectrum[i] > PeakThreshold)
			{
				maxValue = spectrum[i];
				maxIndex = i;
			}
		}
		if (maxValue <= 0f)
		{
			return 0f;
		}
		float index = maxIndex;
		if (maxIndex > 0 && maxIndex < SpectrumSize - 1)
		{
			// Interpolates the peak position from the two neighbouring bands.
			float left = spectrum[maxIndex - 1] / spectrum[maxIndex];
			float right = spectrum[maxIndex + 1] / spectrum[maxIndex];
			index += 0.5f * (right * right - left * left);
		}
		// The spectrum covers 0 Hz up to half the output sample rate.
		return index * (AudioSettings.outputSampleRate / 2f) / SpectrumSize;
	}
}
