/*
 * Rescales the pixel rectangles of the sprite entries in an embedded texture-importer meta text
 * and logs the outcome. The constructor holds the text, collects rect field matches with one regex
 * and name matches with another, then logs a digest that pairs each name match with the next four
 * field matches. It then walks the field matches from last to first, multiplies each integer by
 * scaleValue, rounds it and splices the result back into the text before logging the rewritten
 * text. Nothing is written to a file; the only output is the log.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

/// <summary>
/// A MonoBehaviour whose only work is done in its constructor; it declares no fields and no Unity
/// callbacks.
/// </summary>
public class MetaFileProcessor : MonoBehaviour
{
	/// <summary>
	/// The whole process runs each time an instance is constructed and ends in two Debug.Log calls.
	/// </summary>
	public MetaFileProcessor()
	{

		// Unity texture importer YAML with a sprite sheet; each sprite has a rect block of
		// serializedVersion, x, y, width and height lines, and the integer x, y, width and height
		// lines are the ones rewritten below. Pivot, border and outline values sit in braces after
		// other keys or dashes, so the field pattern never reaches them.
		string text =
@"fileFormatVersion: 2
guid: 011bfe6d39410435daee0a498ee4f2a1
timeCreated: 1439984403
licenseType: Free
TextureImporter:
  fileIDToRecycleName:
    21300000: robot_monty_happy
    21300002: robot_monty_angry
    21300004: robot_monty_sad
    21300006: robot_monty_body
    21300008: robot_monty_handL
    21300010: robot_monty_handR
    21300012: robot_monty_handR
    21300014: robot_monty_handL
    21300016: robot_monty_dizzy
    21300018: robot_monty_blink
    21300020: robot_monty_mouth1
    21300022: robot_monty_mouth2
    21300024: robot_monty_default
    21300026: robot_monty_fist
    21300028: robot_monty_fistR
    21300030: robot_monty_fistL
  serializedVersion: 2
  mipmaps:
    mipMapMode: 0
    enableMipMap: 0
    linearTexture: 0
    correctGamma: 0
    fadeOut: 0
    borderMipMap: 0
    mipMapFadeDistanceStart: 1
    mipMapFadeDistanceEnd: 3
  bumpmap:
    convertToNormalMap: 0
    externalNormalMap: 0
    heightScale: 0.25
    normalMapFilter: 0
  isReadable: 0
  grayScaleToAlpha: 0
  generateCubemap: 0
  cubemapConvolution: 0
  cubemapConvolutionSteps: 8
  cubemapConvolutionExponent: 1.5
  seamlessCubemap: 0
  textureFormat: 12
  maxTextureSize: 1024
  textureSettings:
    filterMode: 1
    aniso: 1
    mipBias: -1
    wrapMode: 1
  nPOTScale: 0
  lightmap: 0
  rGBM: 0
  compressionQuality: 50
  allowsAlphaSplitting: 0
  spriteMode: 2
  spriteExtrude: 1
  spriteMeshType: 1
  alignment: 0
  spritePivot: {x: 0.5, y: 0.5}
  spriteBorder: {x: 0, y: 0, z: 0, w: 0}
  spritePixelsToUnits: 100
  alphaIsTransparency: 1
  textureType: 5
  buildTargetSettings:
  - buildTarget: iPhone
    maxTextureSize: 1024
    textureFormat: 33
    compressionQuality: 50
    allowsAlphaSplitting: 0
  spriteSheet:
    sprites:
    - name: robot_monty_happy
      rect:
        serializedVersion: 2
        x: 2
        y: 214
        width: 260
        height: 195
      alignment: 0
      pivot: {x: 0.5, y: 0.5}
      border: {x: 0, y: 0, z: 0, w: 0}
      outline:
      - - {x: -10.038498, y: 47.380753}
        - {x: -33.038498, y: 44.380753}
        - {x: -62.038498, y: 13.380753}
        - {x: -62.038498, y: -25.619247}
        - {x: -53.038498, y: -40.619247}
        - {x: 10.961502, y: -45.619247}
        - {x: 34.961502, y: -45.619247}
        - {x: 63.961502, y: -28.619247}
        - {x: 63.961502, y: 24.380753}
        - {x: 17.961502, y: 47.380753}
      - - {x: -43.038498, y: -37.619247}
        - {x: -42.038498, y: -40.619247}
        - {x: -36.038498, y: -40.619247}
        - {x: -34.038498, y: -38.619247}
        - {x: -35.038498, y: -35.619247}
        - {x: -41.038498, y: -35.619247}
    - name: robot_monty_angry
      rect:
        serializedVersion: 2
        x: 272
        y: 214
        width: 260
        height: 195
      alignment: 0
      pivot: {x: 0.5, y: 0.5}
      border: {x: 0, y: 0, z: 0, w: 0}
      outline:
      - - {x: 16.764328, y: 47.380753}
        - {x: -10.235672, y: 47.380753}
        - {x: -62.235672, y: 23.380753}
        - {x: -62.235672, y: -23.619247}
        - {x: -52.235672, y: -38.619247}
        - {x: 3.764328, y: -45.619247}
        - {x: 37.764328, y: -45.619247}
        - {x: 63.764328, y: -27.619247}
        - {x: 63.764328, y: 5.3807526}
        - {x: 59.764328, y: 20.380753}
      - - {x: -43.235672, y: -37.619247}
        - {x: -42.235672, y: -40.619247}
        - {x: -36.235672, y: -40.619247}
        - {x: -34.235672, y: -38.619247}
        - {x: -35.235672, y: -35.619247}
        - {x: -41.235672, y: -35.619247}
    - name: robot_monty_sad
      rect:
        serializedVersion: 2
        x: 2
        y: 6
        width: 260
        height: 195
      alignment: 0
      pivot: {x: 0.5, y: 0.5}
      border: {x: 0, y: 0, z: 0, w: 0}
      outline:
      - - {x: 19.961502, y: 47.384506}
        - {x: -21.038498, y: 47.384506}
        - {x: -62.038498, y: 15.384506}
        - {x: -62.038498, y: -31.615494}
        - {x: -33.038498, y: -45.615494}
        - {x: 54.961502, y: -45.615494}
        - {x: 63.961502, y: -31.615494}
        - {x: 63.961502, y: 29.384506}
        - {x: 53.961502, y: 40.384506}
      - - {x: -42.038498, y: -37.615494}
        - {x: -41.038498, y: -40.615494}
        - {x: -35.038498, y: -40.615494}
        - {x: -33.038498, y: -38.615494}
        - {x: -34.038498, y: -35.615494}
        - {x: -40.038498, y: -35.615494}
    - name: robot_monty_body
      rect:
        serializedVersion: 2
        x: 882
        y: 287
        width: 158
        height: 122
      alignment: 0
      pivot: {x: 0.5, y: 0.5}
      border: {x: 0, y: 0, z: 0, w: 0}
      outline:
      - - {x: 18.022552, y: 25.975586}
        - {x: -16.977448, y: 25.975586}
        - {x: -33.977448, y: 23.975586}
        - {x: -37.977448, y: 17.975586}
        - {x: -37.977448, y: -18.024414}
        - {x: -9.9774475, y: -24.024414}
        - {x: 31.022552, y: -24.024414}
        - {x: 37.022552, y: -20.024414}
        - {x: 38.022552, y: -15.024414}
        - {x: 38.022552, y: 19.975586}
    - name: robot_monty_handL
      rect:
        serializedVersion: 2
        x: 553
        y: 298
        width: 93
        height: 108
      alignment: 0
      pivot: {x: 0.5, y: 0.5}
      border: {x: 0, y: 0, z: 0, w: 0}
      outline:
      - - {x: -11.144592, y: 25.763855}
        - {x: -21.144592, y: 19.763855}
        - {x: -21.144592, y: -13.236145}
        - {x: -12.144592, y: -26.236145}
        - {x: 16.855408, y: -26.236145}
        - {x: 23.855408, y: -21.236145}
        - {x: 23.855408, y: -0.23614502}
        - {x: 12.855408, y: 25.763855}
    - name: robot_monty_handR
      rect:
        serializedVersion: 2
        x: 659
        y: 301
        width: 85
        height: 105
      alignment: 0
      pivot: {x: 0.5, y: 0.5}
      border: {x: 0, y: 0, z: 0, w: 0}
      outline:
      - - {x: -8.184967, y: 26.7061}
        - {x: -10.184967, y: 25.7061}
        - {x: -18.184967, y: 10.7061}
        - {x: -17.184967, y: 5.7061005}
        - {x: -19.184967, y: -11.2939}
        - {x: -19.184967, y: -25.2939}
        - {x: 21.815033, y: -25.2939}
        - {x: 21.815033, y: -1.2938995}
        - {x: 6.815033, y: 26.7061}
    - name: robot_monty_fistR
      rect:
        serializedVersion: 2
        x: 762
        y: 303
        width: 107
        height: 104
      alignment: 0
      pivot: {x: 0.5, y: 0.5}
      border: {x: 0, y: 0, z: 0, w: 0}
      outline:
      - - {x: 13.332397, y: 25.167603}
        - {x: -21.667603, y: 25.167603}
        - {x: -24.667603, y: 20.167603}
        - {x: -24.667603, y: -4.8323975}
        - {x: -19.667603, y: -22.832397}
        - {x: 25.332397, y: -22.832397}
        - {x: 26.332397, y: -19.832397}
        - {x: 26.332397, y: 16.167603}
        - {x: 18.332397, y: 24.167603}
    - name: robot_monty_fistL
      rect:
        serializedVersion: 2
        x: 553
        y: 204
        width: 111
        height: 90
      alignment: 0
      pivot: {x: 0.5, y: 0.5}
      border: {x: 0, y: 1, z: 0, w: 0}
      outline:
      - - {x: -23.644592, y: 22.073242}
        - {x: -25.644592, y: 20.073242}
        - {x: -25.644592, y: -2.9267578}
        - {x: -13.644592, y: -17.926758}
        - {x: 25.355408, y: -17.926758}
        - {x: 28.355408, y: -7.926758}
        - {x: 28.355408, y: 17.073242}
        - {x: 22.355408, y: 22.073242}
    - name: robot_monty_dizzy
      rect:
        serializedVersion: 2
        x: 272
        y: 6
        width: 260
        height: 195
      alignment: 0
      pivot: {x: 0.5, y: 0.5}
      border: {x: 0, y: 0, z: 0, w: 0}
      outline:
      - - {x: 16.764328, y: 47.384506}
        - {x: -10.235672, y: 47.384506}
        - {x: -62.235672, y: 23.384506}
        - {x: -62.235672, y: -23.615494}
        - {x: -52.235672, y: -38.615494}
        - {x: 3.764328, y: -45.615494}
        - {x: 37.764328, y: -45.615494}
        - {x: 63.764328, y: -27.615494}
        - {x: 63.764328, y: 5.384506}
        - {x: 59.764328, y: 20.384506}
      - - {x: -43.235672, y: -37.615494}
        - {x: -42.235672, y: -40.615494}
        - {x: -36.235672, y: -40.615494}
        - {x: -34.235672, y: -38.615494}
        - {x: -35.235672, y: -35.615494}
        - {x: -41.235672, y: -35.615494}
    - name: robot_monty_blink
      rect:
        serializedVersion: 2
        x: 848
        y: 105
        width: 202
        height: 85
      alignment: 0
      pivot: {x: 0.5, y: 0.5}
      border: {x: 0, y: 0, z: 0, w: 0}
      outline:
      - - {x: -48.322998, y: 21.478874}
        - {x: -48.322998, y: -18.521126}
        - {x: -47.322998, y: -19.521126}
        - {x: 49.677002, y: -19.521126}
        - {x: 49.677002, y: 8.478874}
        - {x: 39.677002, y: 21.478874}
    - name: robot_monty_mouth1
      rect:
        serializedVersion: 2
        x: 845
        y: 17
        width: 82
        height: 50
      alignment: 0
      pivot: {x: 0.5, y: 0.5}
      border: {x: 0, y: 0, z: 0, w: 0}
      outline:
      - - {x: -38.530518, y: 16.845541}
        - {x: -38.530518, y: -16.154459}
        - {x: 40.469482, y: -16.154459}
        - {x: 40.469482, y: 16.845541}
    - name: robot_monty_default
      rect:
        serializedVersion: 2
        x: 542
        y: 6
        width: 260
        height: 195
      alignment: 0
      pivot: {x: 0.5, y: 0.5}
      border: {x: 0, y: 0, z: 0, w: 0}
      outline:
      - - {x: -13.432861, y: 47.384506}
        - {x: -28.432861, y: 41.384506}
        - {x: -62.43286, y: 18.384506}
        - {x: -62.43286, y: -29.615494}
        - {x: -18.432861, y: -45.615494}
        - {x: 48.56714, y: -45.615494}
        - {x: 63.56714, y: -31.615494}
        - {x: 63.56714, y: 23.384506}
        - {x: 19.567139, y: 47.384506}
      - - {x: -43.43286, y: -37.615494}
        - {x: -42.43286, y: -40.615494}
        - {x: -36.43286, y: -40.615494}
        - {x: -34.43286, y: -38.615494}
        - {x: -35.43286, y: -35.615494}
        - {x: -41.43286, y: -35.615494}
    - name: robot_monty_fist
      rect:
        serializedVersion: 2
        x: 743
        y: 210
        width: 150
        height: 72
      alignment: 0
      pivot: {x: 0.5, y: 0.5}
      border: {x: 0, y: 0, z: 0, w: 0}
      outline:
      - - {x: -35.30188, y: 18.957748}
        - {x: -35.30188, y: -17.042252}
        - {x: 36.69812, y: -17.042252}
        - {x: 36.69812, y: 15.957748}
        - {x: 33.69812, y: 18.957748}
    - name: robot_monty_mouth2
      rect:
        serializedVersion: 2
        x: 936
        y: 16
        width: 82
        height: 50
      alignment: 0
      pivot: {x: 0.5, y: 0.5}
      border: {x: 0, y: 0, z: 0, w: 0}
      outline:
      - - {x: -39.033752, y: 17.884037}
        - {x: -39.033752, y: -24.115963}
        - {x: 34.966248, y: -24.115963}
        - {x: 40.966248, y: -18.115963}
        - {x: 40.966248, y: 17.884037}
    outline: []
  spritePackingTag: 
  userData: 
  assetBundleName: 
  assetBundleVariant: 
";
		// Group 1 is a newline, its indentation, a key made only of the letters x, y, w, i, d, t,
		// h, e and g, and a colon; group 2 is the unsigned integer after one space. In this text
		// that selects the x, y, width and height lines of each rect in document order, four per
		// sprite; keys such as serializedVersion or heightScale contain other letters and fail.
		string pattern = @"([\n][ ]+[xywidthheg]+:) ([0-9]+)";
		// In this verbatim string [\\n] is a character class holding a backslash or the letter n,
		// which must be followed directly by spaces, then name: and a lower-case identifier
		// captured as group 1.
		string pattern2 = @"[\\n][ ]+name: ([a-z0-9_]+)";

		// Every matched integer is multiplied by this factor and rounded; for example, width 260
		// gives 249.99 and height 195 gives 187.49 before rounding.
		float scaleValue = 0.9615024f;

		// Both searches run on the original text before any replacement, so every Index refers to
		// the unmodified string.
		MatchCollection matchCollection = Regex.Matches(text, pattern);
		MatchCollection matchCollectionForName = Regex.Matches(text, pattern2);
		// Position of the first field match not yet paired with a name.
		int count = 0;
		string extraText = string.Empty;
		// Pairs the i-th name match with field matches 4i to 4i+3, so names and rects must appear
		// in the same order with four fields per rect. More name matches than a quarter of the
		// field matches makes matchCollection[j] throw ArgumentOutOfRangeException; zero name
		// matches leaves extraText empty.
		for(int i = 0; i < matchCollectionForName.Count; i++){
			var nameMatch = matchCollectionForName[i];
			// Result expands to the captured identifier alone, and the added newline gives each
			// name its own line in the digest.
			var nameString = "\n" + nameMatch.Result("$1");
			extraText += nameString;
			for(int j = count; j < count+4; j++){
				var blockMatch = matchCollection[j];
				// ToString returns the whole match, including its leading newline and indentation,
				// so each field lands on its own line under its name.
				var blockString = blockMatch.ToString();
				extraText += blockString;
			}
			// Moves past the four fields just used.
			count += 4;
		}
		// Logs the name and rect digest before any value is changed.
		Debug.Log(extraText);

		// Runs backwards because a replacement can change the text's length, for instance when a
		// three-digit value becomes two digits; splicing from the end leaves every earlier match
		// at its recorded Index.
		for(int i = matchCollection.Count-1; i >= 0; i--){
			var m = matchCollection[i];
			// Group 2 holds only digits, so float.Parse sees no sign, decimal separator or
			// exponent.
			var valueString = m.Result("$2");
			float valueFloat = float.Parse(valueString);
			// For example, x: 272 gives 272 * 0.9615024 = 261.53, which MathX.RoundToInt turns
			// into the integer written back.
			int valueInt = MathX.RoundToInt(valueFloat*scaleValue);
			// Rebuilds the match as group 1 (newline, indentation, key and colon), one space and
			// the new integer, so only the number changes.
			var replaceString = m.Result("$1 "+valueInt);
			// Replaces exactly the span of the match; the text before and after it is copied
			// unchanged.
			text = text.Substring(0,m.Index) + replaceString + text.Substring(m.Index + m.Length);
		}

		// Logs the whole rewritten text; the shown code stores the result nowhere else.
		Debug.Log(text);
	}
}
