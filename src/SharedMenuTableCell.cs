/*
 * Shows one shared app entry. Start downloads the model's icon and, only on success, fills the
 * title, subtitle and icon, enables the button unless the item is marked soon, and shows the new
 * label when the item is marked new. A click turns the model's app id and bundle into an
 * AppLacuncherItem and raises onClick, which the owning table listens to. Without a model, Start
 * does nothing.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using DraroTro;
using UniRx;

internal class SharedMenuTableCell : MonoBehaviour 
{
	public SharedMenuItem	model;
	public GameObject		loading;
	public Text 			title;
	public Text 			subTitle;
	public RawImage 		icon;
	public GameObject		newLabel;
	public GameObject		soonLabel;

	[Serializable]
	public class ClickEvent : UnityEvent<AppLacuncherItem> {}

	[SerializeField]
	private ClickEvent m_OnClick = new ClickEvent();
	public ClickEvent onClick
	{
		get { return m_OnClick; }
		set { m_OnClick = value; }
	}

	private Button button;

	void Start () 
	{
		if (this.model == null) {
			return;
		}
		ObservableWWW.GetWWW(this.model.GetIconImage())
			.Subscribe(
				www => 
				{
					this.icon.color = Color.white;
					// Any exception in this block is caught and dropped, so the steps after a
					// failing one, such as hiding the loading object, do not run.
					try 
					{
						this.button = GetComponent<Button>();
						this.title.text = this.model.GetTitle();
						this.subTitle.text = this.model.GetSubTitle();
						this.loading.SetActive(true);
						// The 1x1 texture is a placeholder that LoadImageIntoTexture resizes to
						// the downloaded image.
						Texture2D texture = new Texture2D(1, 1);
						www.LoadImageIntoTexture(texture);
						this.icon.texture = texture;
						if ( !this.model.IsHasSoonAttr()) {
							this.button.onClick.AddListener( this.ButtonClickHandler);
							this.button.interactable = true;
						}
						else {
							this.button.interactable = false;
							this.soonLabel.SetActive(true);
						}

						if ( this.model.IsHasNewAttr()) {
							this.newLabel.SetActive(true);
						}

						this.loading.SetActive(false);
					} 
					catch (Exception) { }
				},
				ex => 
				{
					Debug.Log("Load image error: " + ex.Message);
				}
			);
	}

	private void ButtonClickHandler()
	{
		AppLacuncherItem item = new AppLacuncherItem();
		item.appId = this.model.GetAppID();
		item.bundleId = this.model.GetBundle();
		this.m_OnClick.Invoke(item);
	}
}
