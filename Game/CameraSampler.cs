/// <summary>
/// Tracks recent movement of a followed point. The first sample only stores a starting position.
/// After that, a position at least 5 units from the last accepted one is accepted, and the
/// difference (old minus new) goes into a 10-slot ring buffer whose running total diffTotal
/// subtracts the value being overwritten. Returns true when a sample is accepted.
/// </summary>
public class CameraSampler {
	private const int SAMPLE_BUFFER_NUM = 10;

	private UnityEngine.Vector3[] sampleBuffer;
	private int sampleIndex, sampleNum;
	private UnityEngine.Vector3 oldSample;
	private UnityEngine.Vector3 diffTotal;

	public CameraSampler() {
		sampleBuffer = new UnityEngine.Vector3[SAMPLE_BUFFER_NUM];
	}

	public void Clear() {
		for(int i = 0; i < SAMPLE_BUFFER_NUM; i++) {
			sampleBuffer[i] = UnityEngine.Vector3.zero;
		}
		sampleIndex = 0;
		sampleNum = 0;
		diffTotal = UnityEngine.Vector3.zero;
	}

	public bool Sampling(UnityEngine.Vector3 pos) {
		if(sampleNum == 0) {
			oldSample = pos;
			sampleNum++;
			return true;
		}

		UnityEngine.Vector3 diff = oldSample - pos;
		if(diff.sqrMagnitude < 5 * 5) {
			return false;
		} else {
			oldSample = pos;
		}

		diffTotal -= sampleBuffer[sampleIndex];
		sampleBuffer[sampleIndex] = diff;
		diffTotal += diff;

		sampleIndex++;
		if(sampleIndex >= SAMPLE_BUFFER_NUM) {
			sampleIndex = 0;
		}

		sampleNum++;
		if(sampleNum > SAMPLE_BUFFER_NUM) {
			sampleNum = SAMPLE_BUFFER_NUM;
		}

		return true;
	}

	public UnityEngine.Vector3 GetSamplingVec() {
		return diffTotal;
	}

}
