using UnityEngine;

/// <summary>
/// A profile picture slot of a list row: asks MBImageDownload for a url's picture and puts it on
/// the row's texture, unless the row has been given another url (or reset) in the meantime, as
/// recycled rows are.
/// </summary>
public class ImageDownloader : MonoBehaviour
{
	private UITexture	m_texTarget;
	private int			m_nRequest;

	/// <summary>
	/// bSetDefault: show the default picture (texDefault, or the common one when null) while the
	/// picture loads or when there is none.
	/// </summary>
	public void RequestProfileFromURLOrCache(UITexture texTarget, int nWidth, int nHeight, TextureFormat eFormat, string strUrl, Texture2D texDefault = null, bool bSetDefault = false)
	{
		m_texTarget = texTarget;
		int nRequest = ++m_nRequest;

		if (texTarget == null)
			return;

		if (texDefault != null)
			texTarget.mainTexture = texDefault;
		else if (bSetDefault)
			texTarget.mainTexture = MBImageDownload.Instance.GetDefaultProfile();

		MBImageDownload.Instance.Request(strUrl, nWidth, nHeight, eFormat, (tex) =>
		{
			if (nRequest != m_nRequest || tex == null || m_texTarget == null)
				return;
			m_texTarget.mainTexture = tex;
		});
	}

	/// <summary>
	/// Forgets the current request; a picture still downloading for it is not put on.
	/// </summary>
	public void Reset()
	{
		m_nRequest++;
		m_texTarget = null;
	}
}
