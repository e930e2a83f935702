/*
 * Gives lazy, cached access to named children of a download panel hierarchy: each property
 * searches the transform tree by a slash-separated path the first time it is read and stores the
 * found GameObject in a private field. Most paths start under the "Download" child. Many
 * properties reach their target through Anthologies, CurrentDefinition or each other, so reading
 * one can fill several caches in turn. Unity's overloaded == treats a destroyed object as null, so
 * a cached entry whose object was destroyed is looked up again on the next read. Nothing has to be
 * called before the properties are read.
 */
using UnityEngine;

namespace ValleTra.ThreeD.Widgets {
    public class DownloadPanelWidgetViewer : MonoBehaviour {
        /// <summary>
        /// Backing caches for the properties below; each stays null until its property is first
        /// read and finds the child.
        /// </summary>
        GameObject anthologies;
        GameObject mDownload;
        GameObject mDefintionLabel;
        GameObject mBackground;
        GameObject movies;
        GameObject currentDefinition;
        GameObject anthologyLabel;
        GameObject downloadArrow;
        GameObject zongyi;
        GameObject carton;
        GameObject tvserial;
        GameObject pageTurnRight;
        GameObject anthologyDefinition;
        GameObject guidemasks;
        GameObject title;
        GameObject close;
        GameObject scrollUpsSelector;
        GameObject selectors;
        GameObject scrollDownSelector;
        GameObject scrollDownSelectorMonth;

        public GameObject Anthologies {
            get {
                if(anthologies == null) {
                    // FindChild returns null when the path is missing, and reading .gameObject on
                    // that null throws a NullReferenceException; this property and the others
                    // without an explicit check require the child to exist.
                    anthologies = gameObject.transform.FindChild("Download/Anthologies").gameObject;
                }
                return anthologies;
            }

        }

        public GameObject Download {
            get {
                if(mDownload == null) {
                    mDownload = gameObject.transform.FindChild("Download").gameObject;
                }
                return mDownload;
            }

        }

        public GameObject DefintionLabel {
            get {
                if(mDefintionLabel == null) {
                    mDefintionLabel = gameObject.transform.FindChild("Download/Anthologies/definitionLabel").gameObject;
                }
                return mDefintionLabel;
            }

        }


        public GameObject Background {
            get {
                if(mBackground == null) {
                    mBackground = gameObject.transform.FindChild("Download/background").gameObject;
                }
                return mBackground;
            }
        }

        public GameObject Movies {
            get {
                if(movies == null) {
                    // Movies checks for a missing child first and returns null without caching, so
                    // each read repeats the search until the child appears.
                    Transform moviesTransform = gameObject.transform.FindChild("Download/movies");
                    if(moviesTransform == null) {
                        return null;
                    }
                    movies = gameObject.transform.FindChild("Download/movies").gameObject;
                }
                return movies;

            }
        }

        public GameObject CurrentDefinition {
            get {
                if(currentDefinition == null) {
                    // Resolves relative to Anthologies, so reading this first also caches
                    // Anthologies through its getter.
                    currentDefinition = Anthologies.transform.FindChild("currentDefinition").gameObject;
                }
                return currentDefinition;
            }
        }

        public GameObject AnthologyLabelUpdate {
            get {
                if(anthologyLabel == null) {
                    anthologyLabel = Anthologies.transform.FindChild("anthologyLabel").gameObject;
                }
                return anthologyLabel;
            }
        }


        public GameObject DownloadArrow {
            get {
                if(downloadArrow == null) {
                    // Follows the chain Anthologies, then CurrentDefinition, then this child; a
                    // missing link anywhere in the chain throws rather than returning null.
                    downloadArrow = CurrentDefinition.transform.FindChild("DownloadArrow").gameObject;
                }
                return downloadArrow;
            }
        }

        public GameObject Zongyi {
            get {
                if(zongyi == null) {
                    // Zongyi, Carton and TVSerial are optional children: when missing they return
                    // null and leave the field unset, so a later read searches again.
                    if(Anthologies.transform.FindChild("zongyi") == null) {
                        return null;
                    }
                    zongyi = Anthologies.transform.FindChild("zongyi").gameObject;
                }
                return zongyi;
            }


        }

        public GameObject Carton {
            get {
                if(carton == null) {
                    if(Anthologies.transform.FindChild("carton") == null) {
                        return null;
                    }
                    carton = Anthologies.transform.FindChild("carton").gameObject;
                }
                return carton;
            }
        }

        public GameObject TVSerial {
            get {
                if(tvserial == null) {
                    if (Anthologies.transform.FindChild("tvserial") == null) {
                        return null;
                    }
                    tvserial = Anthologies.transform.FindChild("tvserial").gameObject;
                }
                return tvserial;
            }
        }

        public GameObject PageTurnRight {
            get {
                if(pageTurnRight == null) {
                    pageTurnRight = Anthologies.transform.FindChild("pageTurnRight").transform.gameObject;
                }
                return pageTurnRight;
            }
        }

        public GameObject AnthologyDefinition {
            get {
                if(anthologyDefinition == null) {
                    anthologyDefinition = Anthologies.transform.FindChild("anthologyDefinition").transform.gameObject;
                }
                return anthologyDefinition;
            }
        }

        public GameObject Guidemasks {
            get {
                if(guidemasks == null) {
                    // Searches from the component's own transform, which is the same root that
                    // gameObject.transform gives in the other getters.
                    guidemasks = transform.FindChild("Download/guidemasks").transform.gameObject;
                }
                return guidemasks;
            }
        }

        public GameObject Title {
            get {
                if(title == null) {
                    // Title and Close are direct children of Download, found from the root with
                    // the full path rather than through the Download property.
                    title = gameObject.transform.FindChild("Download/title").gameObject;
                }
                return title;
            }
        }

        public GameObject Close {
            get {
                if(close == null) {
                    close = gameObject.transform.FindChild("Download/close").gameObject;
                }
                return close;
            }
        }


        public GameObject ScrollUpSelector {
            get {
                if(scrollUpsSelector == null) {
                    // ScrollUpSelector, ScrollDownSelector and ScrollDownSelectorMonth sit inside
                    // the selectors child that Selectors returns, but each searches from
                    // Anthologies with a two-step path, so none depends on Selectors having been
                    // read.
                    scrollUpsSelector = Anthologies.transform.FindChild("selectors/up_selector").gameObject;
                }
                return scrollUpsSelector;
            }

        }


        public GameObject Selectors {
            get {
                if(selectors == null) {
                    selectors = Anthologies.transform.FindChild("selectors").gameObject;
                }
                return selectors;
            }
        }

        public GameObject ScrollDownSelector {
            get {
                if(scrollDownSelector == null) {
                    scrollDownSelector = Anthologies.transform.FindChild("selectors/down_selector").gameObject;
                }
                return scrollDownSelector;
            }
        }
	
        public GameObject ScrollDownSelectorMonth {
            get {
                if(scrollDownSelectorMonth == null) {
                    scrollDownSelectorMonth = Anthologies.transform.FindChild("selectors/down_selector_month").gameObject;
                }
                return scrollDownSelectorMonth;
            }
        }
        void Awake () {

        }


	
    }
}
