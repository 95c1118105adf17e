/*
 * Defines the store catalogue for the Soomla Store library as static objects that the IStoreAssets
 * methods hand back. There is a single coin currency, five coin packs bought through the app
 * market, and a lifetime No Ads good. Character goods are lifetime goods as well, paid for in two
 * ways. IDs without a prefix, such as "boy2", cost coins through PurchaseWithVirtualItem. IDs
 * starting with "wm_" cost real money through PurchaseWithMarket. The static fields are built when
 * the class is first used, so the ID constants must be declared before the objects that use them.
 */
using System.Collections.Generic;

namespace Soomla.Store
{
	/// <summary>
	/// Only the four interface methods at the end expose these objects to the store. A good or pack
	/// defined here but left out of GetGoods or GetCurrencyPacks is not handed to the store by
	/// them. Each market-priced entry uses its product ID twice, as the item ID and as the market
	/// product ID, so that both values stay equal. The existing comments note that these product
	/// IDs must also be registered in the Google and Apple stores.
	/// </summary>
	public class CCAssets : IStoreAssets
	{
		/** Static Final Members **/
	    public const string COIN1_PACK_PRODUCT_ID = "wm_coin1_pack";
	    /// <summary>
	    /// The coin pack IDs run from 1 to 5 in order of pack size: 20, 50, 110, 240 and 420 coins.
	    /// </summary>
	    public const string COIN2_PACK_PRODUCT_ID = "wm_coin2_pack";
	    public const string COIN3_PACK_PRODUCT_ID = "wm_coin3_pack";
	    public const string COIN4_PACK_PRODUCT_ID = "wm_coin4_pack";
	    public const string COIN5_PACK_PRODUCT_ID = "wm_coin5_pack";
	    /// <summary>
	    /// Characters with the "wm_" prefix are sold through the market. Artist, Chef, Diver,
	    /// Football, Movie Star, Gagman, Police and Singer cost 0.99 each. Because every ID
	    /// contains "boy" or "girl", a completed purchase reaches BuyChararcter's handler.
	    /// </summary>
	    public const string PRODUCT_ID_CHARACTER_BOY_ARTIST = "wm_boyartist";
	    public const string PRODUCT_ID_CHARACTER_BOY_CHEF = "wm_boychef";
	    public const string PRODUCT_ID_CHARACTER_BOY_DIVER = "wm_boydiver";
	    public const string PRODUCT_ID_CHARACTER_BOY_FOOTBALL = "wm_boyfootball";
	    public const string PRODUCT_ID_CHARACTER_BOY_MOVIESTAR = "wm_boymoviestar";
	    public const string PRODUCT_ID_CHARACTER_BOY_GAGMAN = "wm_boygagman";
	    public const string PRODUCT_ID_CHARACTER_BOY_POLICE = "wm_boypolice";
	    public const string PRODUCT_ID_CHARACTER_BOY_SINGER = "wm_boysinger";
	    /// <summary>
	    /// The "wm_girl" characters Army, Designer, Model, Stewardess, University and Wife cost
	    /// 0.99 each through the market.
	    /// </summary>
	    public const string PRODUCT_ID_CHARACTER_GIRL_ARMY = "wm_girlarmy";
	    public const string PRODUCT_ID_CHARACTER_GIRL_DESIGNER = "wm_girldesigner";
	    public const string PRODUCT_ID_CHARACTER_GIRL_MODEL = "wm_girlmodel";
	    public const string PRODUCT_ID_CHARACTER_GIRL_STEWARDESS = "wm_girlstewardess";
	    public const string PRODUCT_ID_CHARACTER_GIRL_UNIVERSITY = "wm_girluniversity";
	    public const string PRODUCT_ID_CHARACTER_GIRL_WIFE = "wm_girlwife";
	    /// <summary>
	    /// These are the higher market tiers: Doctor 1.99, Politician 2.99 and Judge 3.99. The girl
	    /// side has the same tiers: Nice 1.99, Anchor 2.99 and Leader 3.99.
	    /// </summary>
	    public const string PRODUCT_ID_CHARACTER_BOY_DOCTOR = "wm_boydoctor";
	    public const string PRODUCT_ID_CHARACTER_BOY_JUDGE = "wm_boyjudge";
	    public const string PRODUCT_ID_CHARACTER_BOY_POLITICIAN = "wm_boypolitician";
	    public const string PRODUCT_ID_CHARACTER_GIRL_ANCHOR = "wm_girlanchor";
	    public const string PRODUCT_ID_CHARACTER_GIRL_LEADER = "wm_girlleader";
	    public const string PRODUCT_ID_CHARACTER_GIRL_NICE = "wm_girlnice";	    
	    /// <summary>
	    /// No Ads is a lifetime good priced at 2.99 through the market. Its ID contains neither
	    /// "boy" nor "girl", so the character purchase handler ignores it.
	    /// </summary>
	    public const string NO_ADS_LIFETIME_PRODUCT_ID = "wmfree_noads";
	    /// <summary>
	    /// Coin packs name this ID as the currency they add to, and every coin-priced character
	    /// names it as the item it is paid with.
	    /// </summary>
	    public const string CC_CURRENCY_ITEM_ID = "currency_cc";	    
	    /// <summary>
	    /// The unprefixed IDs are coin-priced. Boy 1 costs 0 coins, so buying it deducts nothing,
	    /// while Boy 2 and Boy 3 cost 20 coins each.
	    /// </summary>
	    public const string PRODUCT_ID_CHARACTER_BOY_1 = "boy1";
	    public const string PRODUCT_ID_CHARACTER_BOY_2 = "boy2";
	    public const string PRODUCT_ID_CHARACTER_BOY_3 = "boy3";
	    /// <summary>
	    /// Coin prices rise across these three: Study 30, Mohican 40 and Fashion 50.
	    /// </summary>
	    public const string PRODUCT_ID_CHARACTER_BOY_STUDY = "boystudy";
	    public const string PRODUCT_ID_CHARACTER_BOY_MOHICAN = "boymohican";
	    public const string PRODUCT_ID_CHARACTER_BOY_FASHION = "boyfashion";
	    /// <summary>
	    /// Girl 1 to Girl 3 cost 20 coins each, and Teacher, Government and Yoga cost 30, 40 and
	    /// 50. The girl side mirrors the boy coin prices step for step.
	    /// </summary>
	    public const string PRODUCT_ID_CHARACTER_GIRL_1 = "girl1";
	    public const string PRODUCT_ID_CHARACTER_GIRL_2 = "girl2";
	    public const string PRODUCT_ID_CHARACTER_GIRL_3 = "girl3";
	    public const string PRODUCT_ID_CHARACTER_GIRL_TEACHER = "girlteacher";
	    public const string PRODUCT_ID_CHARACTER_GIRL_GOVERNMENT = "girlgovernment";
	    public const string PRODUCT_ID_CHARACTER_GIRL_YOGA = "girlyoga";
		
  /** Static Properties **/
        public static VirtualCurrency CC_CURRENCY = new VirtualCurrency(
            "Coin",									    // name
            "",									        // description
            CC_CURRENCY_ITEM_ID	    					// item id
        );
		
  /** Static Properties **/
        ///These number referred as Product IDs from Google store and Apple store
		///For IAP purchase through google and apple, IDs below should be registered
        public static VirtualCurrencyPack COIN1_PACK = new VirtualCurrencyPack(
            "20 coins",					                // name
            "A pack of 20 coins", 		                // description
            COIN1_PACK_PRODUCT_ID,		                // item id
			20,						                    // number of currencies in the pack
            CC_CURRENCY_ITEM_ID, 	                    // the currency associated with this pack

			new PurchaseWithMarket(COIN1_PACK_PRODUCT_ID, 1.99)
        );
		
        /// <summary>
        /// Fifty coins for 4.99 comes to about 0.0998 per coin, slightly more than the 20-coin pack
        /// at 1.99, which comes to 0.0995.
        /// </summary>
        public static VirtualCurrencyPack COIN2_PACK = new VirtualCurrencyPack(
            "50 coins",					                 // name
            "A pack of 50 coins", 		                 // description
            COIN2_PACK_PRODUCT_ID,		                 // item id
			50,						                     // number of currencies in the pack
            CC_CURRENCY_ITEM_ID, 	                     // the currency associated with this pack
            new PurchaseWithMarket(COIN2_PACK_PRODUCT_ID, 4.99)
        );
		
        /// <summary>
        /// 110 coins for 9.99 comes to about 0.0908 per coin, the first pack priced below 0.1 per
        /// coin.
        /// </summary>
        public static VirtualCurrencyPack COIN3_PACK = new VirtualCurrencyPack(
            "110 coins",					             // name
            "A pack of 110 coins", 		                 // description
            COIN3_PACK_PRODUCT_ID,		                 // item id
			110,						                 // number of currencies in the pack
            CC_CURRENCY_ITEM_ID, 	                     // the currency associated with this pack

			new PurchaseWithMarket(COIN3_PACK_PRODUCT_ID, 9.99)
        );
		
        /// <summary>
        /// 240 coins for 19.99 comes to about 0.0833 per coin.
        /// </summary>
        public static VirtualCurrencyPack COIN4_PACK = new VirtualCurrencyPack(
            "240 coins",					             // name
            "A pack of 240 coins", 		                 // description
            COIN4_PACK_PRODUCT_ID,		                 // item id
			240,						                 // number of currencies in the pack
            CC_CURRENCY_ITEM_ID, 	                     // the currency associated with this pack

			new PurchaseWithMarket(COIN4_PACK_PRODUCT_ID, 19.99)
        );
		
		/// <summary>
		/// 420 coins for 29.99 comes to about 0.0714 per coin, the lowest rate of the five. The
		/// 110-coin pack would cover any single coin-priced character, since the highest coin price
		/// is 50.
		/// </summary>
		public static VirtualCurrencyPack COIN5_PACK = new VirtualCurrencyPack(
            "420 coins",					             // name
            "A pack of 420 coins", 		                 // description
            COIN5_PACK_PRODUCT_ID,		                 // item id
			420,						                 // number of currencies in the pack
            CC_CURRENCY_ITEM_ID, 	                     // the currency associated with this pack

			new PurchaseWithMarket(COIN5_PACK_PRODUCT_ID, 29.99)
        );
		
  /** Static Properties **/
        public static VirtualGood NO_ADS_LTVG = new LifetimeVG(
			"No Ads",                                                       // name
			"No More Ads!",	                                                // description         
            NO_ADS_LIFETIME_PRODUCT_ID,                                     // item id
            new PurchaseWithMarket(NO_ADS_LIFETIME_PRODUCT_ID, 2.99)
        );
		
  /** Static Properties **/
        public static VirtualGood CHARACTER_BOY_1 = new LifetimeVG(
			"boy 1",            			            // name
			"boy 1",	                    // description         
			PRODUCT_ID_CHARACTER_BOY_1, 				        // item id
			new PurchaseWithVirtualItem(CC_CURRENCY_ITEM_ID, 0)  	 
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_BOY_2 = new LifetimeVG(
			"boy 2",            			            // name
			"boy 2",				                    // description         
			PRODUCT_ID_CHARACTER_BOY_2, 				        // item id
            new PurchaseWithVirtualItem(CC_CURRENCY_ITEM_ID, 20)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_BOY_3 = new LifetimeVG(
			"boy 3",            			            // name
			"boy 3",                  				    // description         
			PRODUCT_ID_CHARACTER_BOY_3, 				        // item id
			new PurchaseWithVirtualItem(CC_CURRENCY_ITEM_ID, 20)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_BOY_STUDY = new LifetimeVG(
			"boyStudy",			      			            // name
			"boyStudy",                  				    // description         
			PRODUCT_ID_CHARACTER_BOY_STUDY, 				        // item id
			new PurchaseWithVirtualItem(CC_CURRENCY_ITEM_ID, 30)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_BOY_MOHICAN = new LifetimeVG(
			"boyMohican",          			            // name
			"boyMohican",                  				    // description         
			PRODUCT_ID_CHARACTER_BOY_MOHICAN, 				        // item id
			 new PurchaseWithVirtualItem(CC_CURRENCY_ITEM_ID, 40)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_BOY_FASHION = new LifetimeVG(
			"boyFashion",            			            // name
			"boyFashion",                  				    // description         
			PRODUCT_ID_CHARACTER_BOY_FASHION, 				        // item id
			new PurchaseWithVirtualItem(CC_CURRENCY_ITEM_ID, 50)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_GIRL_1 = new LifetimeVG(
			"girl 1",         			            // name
			"girl 1",                  				    // description         
			PRODUCT_ID_CHARACTER_GIRL_1, 				        // item id
			new PurchaseWithVirtualItem(CC_CURRENCY_ITEM_ID, 20)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_GIRL_2 = new LifetimeVG(
			"girl 2",         			            // name
			"girl 2",                  				    // description         
			PRODUCT_ID_CHARACTER_GIRL_2, 				        // item id
			new PurchaseWithVirtualItem(CC_CURRENCY_ITEM_ID, 20)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_GIRL_3 = new LifetimeVG(
			"girl 3",        			            // name
			"girl 3",                  				    // description         
			PRODUCT_ID_CHARACTER_GIRL_3, 				        // item id
			new PurchaseWithVirtualItem(CC_CURRENCY_ITEM_ID, 20)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_GIRL_TEACHER = new LifetimeVG(
			"girlTeacher",      			            // name
			"girlTeacher",                  				    // description         
			PRODUCT_ID_CHARACTER_GIRL_TEACHER, 				        // item id
			new PurchaseWithVirtualItem(CC_CURRENCY_ITEM_ID, 30)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_GIRL_GOVERNMENT = new LifetimeVG(
			"girlGovernment",   			            // name
			"girlGovernment",                  				    // description         
			PRODUCT_ID_CHARACTER_GIRL_GOVERNMENT, 				        // item id
			new PurchaseWithVirtualItem(CC_CURRENCY_ITEM_ID, 40)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_GIRL_YOGA = new LifetimeVG(
			"girlYoga",        			            // name
			"girlYoga",                  				    // description         
			PRODUCT_ID_CHARACTER_GIRL_YOGA, 				        // item id
			new PurchaseWithVirtualItem(CC_CURRENCY_ITEM_ID, 50)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_BOY_MOVIESTAR = new LifetimeVG(
			"MovieStar",  			            // name
			"Movie Star",                  				    // description         
			PRODUCT_ID_CHARACTER_BOY_MOVIESTAR, 				        // item id
			new PurchaseWithMarket(PRODUCT_ID_CHARACTER_BOY_MOVIESTAR, 0.99)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_BOY_SINGER = new LifetimeVG(
			"Singer",  			            // name
			"Singer",                  				    // description         
			PRODUCT_ID_CHARACTER_BOY_SINGER, 				        // item id
			new PurchaseWithMarket(PRODUCT_ID_CHARACTER_BOY_SINGER, 0.99)
        );
        
 /** Static Properties **/
        public static VirtualGood CHARACTER_BOY_ARTIST = new LifetimeVG(
			"Artist",  			            // name
			"Artist",                  				    // description         
			PRODUCT_ID_CHARACTER_BOY_ARTIST, 				        // item id
			new PurchaseWithMarket(PRODUCT_ID_CHARACTER_BOY_ARTIST, 0.99)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_BOY_FOOTBALL = new LifetimeVG(
			"Football",  			            // name
			"Football",                  				    // description         
			PRODUCT_ID_CHARACTER_BOY_FOOTBALL, 				        // item id
			new PurchaseWithMarket(PRODUCT_ID_CHARACTER_BOY_FOOTBALL, 0.99)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_BOY_POLICE = new LifetimeVG(
			"Police",  			            // name
			"Police",                  				    // description         
			PRODUCT_ID_CHARACTER_BOY_POLICE, 				        // item id
			new PurchaseWithMarket(PRODUCT_ID_CHARACTER_BOY_POLICE, 0.99)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_BOY_CHEF = new LifetimeVG(
			"Chef",  			            // name
			"Chef",                  				    // description         
			PRODUCT_ID_CHARACTER_BOY_CHEF, 				        // item id
			new PurchaseWithMarket(PRODUCT_ID_CHARACTER_BOY_CHEF, 0.99)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_BOY_DIVER = new LifetimeVG(
			"Diver",  			            // name
			"Diver",                  				    // description         
			PRODUCT_ID_CHARACTER_BOY_DIVER, 				        // item id
			new PurchaseWithMarket(PRODUCT_ID_CHARACTER_BOY_DIVER, 0.99)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_BOY_GAGMAN = new LifetimeVG(
			"Gagman",  			            // name
			"Gagman",                  				    // description         
			PRODUCT_ID_CHARACTER_BOY_GAGMAN, 				        // item id
			new PurchaseWithMarket(PRODUCT_ID_CHARACTER_BOY_GAGMAN, 0.99)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_BOY_DOCTOR = new LifetimeVG(
			"Doctor",  			            // name
			"Doctor",                  				    // description         
			PRODUCT_ID_CHARACTER_BOY_DOCTOR, 				        // item id
			new PurchaseWithMarket(PRODUCT_ID_CHARACTER_BOY_DOCTOR, 1.99)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_BOY_POLITICIAN = new LifetimeVG(
			"Politician",                    // name
			"Politician",                      				    // description         
			PRODUCT_ID_CHARACTER_BOY_POLITICIAN, 				        // item id
			new PurchaseWithMarket(PRODUCT_ID_CHARACTER_BOY_POLITICIAN, 2.99)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_BOY_JUDGE = new LifetimeVG(
			"Judge",  			            // name
			"Judge",                  				    // description         
			PRODUCT_ID_CHARACTER_BOY_JUDGE, 				        // item id
			new PurchaseWithMarket(PRODUCT_ID_CHARACTER_BOY_JUDGE, 3.99)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_GIRL_UNIVERSITY = new LifetimeVG(
			"University",  			            // name
			"University",                  				    // description         
			PRODUCT_ID_CHARACTER_GIRL_UNIVERSITY, 				        // item id
			new PurchaseWithMarket(PRODUCT_ID_CHARACTER_GIRL_UNIVERSITY, 0.99)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_GIRL_STEWARDESS = new LifetimeVG(
			"Stewardess",        			            // name
			"Stewardess",              				    // description         
			PRODUCT_ID_CHARACTER_GIRL_STEWARDESS, 				        // item id
			new PurchaseWithMarket(PRODUCT_ID_CHARACTER_GIRL_STEWARDESS, 0.99)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_GIRL_MODEL = new LifetimeVG(
			"Model",     			            // name
			"Model",                  				    // description         
			PRODUCT_ID_CHARACTER_GIRL_MODEL, 				        // item id
			new PurchaseWithMarket(PRODUCT_ID_CHARACTER_GIRL_MODEL, 0.99)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_GIRL_ARMY = new LifetimeVG(
			"Army",  			            // name
			"Army",                  				    // description         
			PRODUCT_ID_CHARACTER_GIRL_ARMY, 				        // item id
			new PurchaseWithMarket(PRODUCT_ID_CHARACTER_GIRL_ARMY, 0.99)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_GIRL_WIFE = new LifetimeVG(
			"Wife",  			            // name
			"Wife",                  				    // description         
			PRODUCT_ID_CHARACTER_GIRL_WIFE, 				        // item id
			new PurchaseWithMarket(PRODUCT_ID_CHARACTER_GIRL_WIFE, 0.99)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_GIRL_DESIGNER = new LifetimeVG(
			"Designer",  			            // name
			"Designer",                  				    // description         
			PRODUCT_ID_CHARACTER_GIRL_DESIGNER, 				        // item id
			new PurchaseWithMarket(PRODUCT_ID_CHARACTER_GIRL_DESIGNER, 0.99)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_GIRL_NICE = new LifetimeVG(
			"Nice", 			            // name
			"Nice",                  				    // description         
			PRODUCT_ID_CHARACTER_GIRL_NICE, 				        // item id
			new PurchaseWithMarket(PRODUCT_ID_CHARACTER_GIRL_NICE, 1.99)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_GIRL_ANCHOR = new LifetimeVG(
			"Anchor",  			            // name
			"Anchor",                  				    // description         
			PRODUCT_ID_CHARACTER_GIRL_ANCHOR, 				        // item id
			new PurchaseWithMarket(PRODUCT_ID_CHARACTER_GIRL_ANCHOR, 2.99)
        );
        
  /** Static Properties **/
        public static VirtualGood CHARACTER_GIRL_LEADER = new LifetimeVG(
			"Leader",  			            // name
			"Leader",                  				    // description         
			PRODUCT_ID_CHARACTER_GIRL_LEADER, 				        // item id
			new PurchaseWithMarket(PRODUCT_ID_CHARACTER_GIRL_LEADER, 3.99)
        );
		
        // categories
        public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
            "General",  new List<string>( new string[] { } )		
        );
           
        /// <summary>
        /// Returns a fixed integer that the IStoreAssets interface asks for. Nothing here changes
        /// it when goods or prices are edited.
        /// </summary>
        public int GetVersion() {
            return 8;
        }

        /// <summary>
        /// The store knows one currency, and every coin price and every pack refers to it.
        /// </summary>
        public VirtualCurrency[] GetCurrencies() {
            return new VirtualCurrency[]{CC_CURRENCY};
        }

        /// <summary>
        /// Hands the store the No Ads good followed by the character goods, listed boys then girls
        /// and roughly alphabetical within each group. A new character needs an entry both here and
        /// among the static goods above, plus a matching ID constant.
        /// </summary>
        public VirtualGood[] GetGoods() {
				
			return new VirtualGood[]{
				NO_ADS_LTVG, CHARACTER_BOY_1, CHARACTER_BOY_2, CHARACTER_BOY_3, CHARACTER_BOY_ARTIST, CHARACTER_BOY_CHEF, CHARACTER_BOY_DIVER, CHARACTER_BOY_DOCTOR, CHARACTER_BOY_FASHION, CHARACTER_BOY_FOOTBALL, CHARACTER_BOY_GAGMAN, 
				CHARACTER_BOY_JUDGE, CHARACTER_BOY_MOHICAN, CHARACTER_BOY_MOVIESTAR, CHARACTER_BOY_POLICE, CHARACTER_BOY_POLITICIAN, CHARACTER_BOY_SINGER, CHARACTER_BOY_STUDY, 
				CHARACTER_GIRL_1, CHARACTER_GIRL_2, CHARACTER_GIRL_3, CHARACTER_GIRL_ANCHOR, CHARACTER_GIRL_ARMY, CHARACTER_GIRL_DESIGNER, CHARACTER_GIRL_GOVERNMENT, CHARACTER_GIRL_LEADER, CHARACTER_GIRL_MODEL, 
				CHARACTER_GIRL_NICE, CHARACTER_GIRL_STEWARDESS, CHARACTER_GIRL_TEACHER, CHARACTER_GIRL_UNIVERSITY, CHARACTER_GIRL_UNIVERSITY, CHARACTER_GIRL_WIFE, CHARACTER_GIRL_YOGA
			};
        }
		
        /// <summary>
        /// Lists the packs in increasing size, from 20 up to 420 coins.
        /// </summary>
        public VirtualCurrencyPack[] GetCurrencyPacks() {
            return new VirtualCurrencyPack[]{
                    COIN1_PACK, COIN2_PACK, COIN3_PACK, COIN4_PACK, COIN5_PACK
            };
        }

        /// <summary>
        /// The single General category is built from an empty list, so it groups no item IDs.
        /// </summary>
        public VirtualCategory[] GetCategories() {
    			return new VirtualCategory[]{
    					GENERAL_CATEGORY
            };
        }
	}
}
