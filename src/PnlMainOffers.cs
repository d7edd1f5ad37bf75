/*
 * Shows offer banners as a paged, snapping carousel. The first Display makes one item per entry of
 * Calbevia.Instance.offerList, reusing the panelOfferItem template for the first, and sets the
 * ScrollRectSnap page count and its drag-end callback. When there are no offers, it shows only the
 * no-offers text. Start caches the arrow Animators that the pointer handlers use to show the
 * arrows while the carousel is touched.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PnlMainOffers : MonoBehaviour {
	private bool isInit = false;

	private int offersCurrentPage = 0;

	public GameObject panel;
	public GameObject scroll;
	public GameObject offersContainer;
	public Text noOffersText;
	public Text offersPageText;
	public RawImage offersLeftArrow;
	public RawImage offersRightArrow;

	public GameObject panelOfferItem;

	private Animator offersLeftArrowAnimator;
	private Animator offersRightArrowAnimator;

	private List<GnOfferItem> offerItemList = new List<GnOfferItem>();


	void Start() {
		offersLeftArrowAnimator = offersLeftArrow.GetComponent<Animator>();
		offersRightArrowAnimator = offersRightArrow.GetComponent<Animator>();
	}

	public void Display() {
		offersContainer.SetActive(true);	

		// Built once: offers added later, or a list that was empty at the first Display, are not
		// picked up.
		if (isInit) {
			return;
		}

		if (Calbevia.Instance.offerList.Count > 0) { 
			noOffersText.gameObject.SetActive(false);
			offersLeftArrow.gameObject.SetActive(true);
			offersRightArrow.gameObject.SetActive(true);
			offersPageText.gameObject.SetActive(true);

			panel.gameObject.SetActive(true);

			int itemCount = 0;

			for (int i = 0; i < Calbevia.Instance.offerList.Count; i++){
				GnOffer offer = Calbevia.Instance.offerList[i];
				GnOfferItem offerItem;

				if (itemCount == 0) { 
					offerItem = panelOfferItem.GetComponent<GnOfferItem>();
				}
				else {
					GameObject newPnlItem = Instantiate(panelOfferItem); 
					newPnlItem.transform.SetParent(panel.transform);
					newPnlItem.transform.localScale = new Vector3(1, 1, 1);
					offerItem = newPnlItem.GetComponent<GnOfferItem>();

					offerItem.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 0);
				}

				offerItem.link = offer.link;
				// Each item is as wide as the scroll viewport at build time, so one offer fills
				// one page and the page count equals the offer count.
				offerItem.GetComponent<LayoutElement>().minWidth = scroll.GetComponent<RectTransform>().rect.width;

				// The blank texture is shown until GetTexture loads the banner from its URL.
				offerItem.banner.texture = Calbevia.Instance.blankTexture; 
				Calbevia.Instance.GetTexture(offerItem.banner, offer.bannerUrl);
				itemCount++;

				offerItemList.Add(offerItem);
			}

			offersCurrentPage = 1;
			// With three offers, the pager starts at 1 / 3.
			offersPageText.text = offersCurrentPage + " / " + Calbevia.Instance.offerList.Count;

			ScrollRectSnap offersScrollSnap = scroll.GetComponent<ScrollRectSnap>();
			offersScrollSnap.screens = Calbevia.Instance.offerList.Count;
			offersScrollSnap.Init();
			offersScrollSnap.OnScrollRectDragEndFunc = OnOffersDragEnd;
		}
		else {
			noOffersText.gameObject.SetActive(true);
			offersLeftArrow.gameObject.SetActive(false);
			offersRightArrow.gameObject.SetActive(false);
			offersPageText.gameObject.SetActive(false);
			panel.gameObject.SetActive(false);
		}
		isInit = true;
	}

	public void OnOffersPointerDown() {
		// The left arrow is hidden on page 1 and the right arrow on the last page. On page 2 of 3
		// both show, and with one offer neither does.
		if (offersCurrentPage == 1) {
			offersLeftArrowAnimator.SetBool("Show", false);
		}
		else {
			offersLeftArrowAnimator.SetBool("Show", true);
		}

		if (offersCurrentPage == Calbevia.Instance.offerList.Count) {
			offersRightArrowAnimator.SetBool("Show", false);
		}
		else {
			offersRightArrowAnimator.SetBool("Show", true);
		}
	}

	public void OnOffersPointerUp() {
		offersLeftArrowAnimator.SetBool("Show", false);
		offersRightArrowAnimator.SetBool("Show", false);
	}

	public void OnOffersDragEnd(int currentPage) {
		offersCurrentPage = currentPage;
		offersPageText.text = currentPage + " / " + Calbevia.Instance.offerList.Count;
	}

	public void Hide() {
		offersContainer.SetActive(false);
	}

	public void UpdateLocale() {
		// The line break is passed as the {0} argument of the localized text.
		noOffersText.text = string.Format(GnLanguage.Get("NO_OFFERS_AT_THE_MOMENT"), "\n");
	}
}
