/*
 * Plain data holder for a bundle's name, family and integer version.
 */
using UnityEngine;
using UnityEngine.Networking;

using Tapjoy;

public class BundleData {
	public string name;
	public int version;
	public string family;
}
