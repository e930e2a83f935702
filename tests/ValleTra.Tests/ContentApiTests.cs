using System.Collections.Generic;
using ValleTra;
using Xunit;

namespace ValleTra.Tests
{
    /// <summary>
    /// Rules of TVApiService over the content-API stand-in and its data file; each test uses its own
    /// service instance, so the program's instance keeps its card cache.
    /// </summary>
    public class ContentApiTests
    {
        [Fact]
        public void CardCacheIsSetOnlyByASuccessfulServerQuery()
        {
            TVApiService api = TVApiService.Create();
            qv_query_count count = new qv_query_count();

            Assert.Equal(0, api.QueryCardContensWithCache(0, "card-left", 0, 0, 20, ref count));
            Assert.False(api.CheckCardContentHaveCache(0, "card-left", 0));
            Assert.NotEqual(0, api.QueryCardContensFromServer(0, "no-such-card", 0, 0, 20, ref count));
            Assert.False(api.CheckCardContentHaveCache(0, "no-such-card", 0));

            Assert.Equal(0, api.QueryCardContensFromServer(1, "card-left", 0, 1, 1, ref count));
            Assert.Equal(2, count.allQueriedCount);
            Assert.Equal(1, count.curQueriedCount);
            Assert.Equal(3u, count.serverCount);
            // The cache belongs to the card and module, whatever layout asks.
            Assert.True(api.CheckCardContentHaveCache(0, "card-left", 0));
            Assert.False(api.CheckCardContentHaveCache(0, "card-left", 1));
        }

        [Fact]
        public void AlbumLiveAddsTheLiveFieldsToTheNormalAlbum()
        {
            TVApiService api = TVApiService.Create();
            UiAlbumAbstract album = new UiAlbumAbstract();
            Assert.Equal(0, api.GetCardContentAlbumNormal("card-main", 0, ref album));
            Assert.Equal("Harbor Lights", album.name);
            Assert.Equal(0u, album.isLive);

            Assert.Equal(0, api.GetCardContentAlbumLive("card-main", 5, ref album));
            Assert.Equal("Harbor Lights", album.name);
            Assert.Equal(10001ul, album.qpId);
            Assert.Equal(1u, album.isLive);
            Assert.Equal(4102444800000ul, album.liveStartPlayTime);
            Assert.Equal(7002ul, album.roomId);
        }

        [Fact]
        public void GettersFillTheStringFieldsFromTheNativePointers()
        {
            TVApiService api = TVApiService.Create();
            qv_movie_hall_abstract hall;
            Assert.Equal(0, api.GetMovieHallAbstract(0, out hall));
            Assert.Equal("hall-1", hall.id);
            Assert.Equal("http://127.0.0.1:8780/halls/hall-1.bundle", hall.url);

            qv_episode_info episode = new qv_episode_info();
            Assert.Equal(0, api.GetEpisodeInfo(2, 10002, 0, 1, ref episode));
            Assert.Equal("River Town 2", episode.name);
            Assert.Equal(2u, episode.order);

            qv_album_info info = new qv_album_info();
            int status = -1;
            Assert.True(api.GetDetailedAlbumInfo(5, 10003, ref info, ref status));
            Assert.Equal("Walk a glacier all around.", info.desc);
            Assert.Equal(4398046512182ul, info.bsRate);

            qv_play_menu_item item = new qv_play_menu_item();
            Assert.Equal(0, VrApi.GetVrApi().GetPlayMenuItem(20002, 1, ref item));
            Assert.Equal("Glacier 360", item.name);
        }

        [Fact]
        public void YearMonthDictListsTheMonthsOfEachYear()
        {
            Dictionary<string, List<string>> yearMonths;
            Assert.Equal(0, TVApiService.Create().GetYearMonthDict(10004, 2, out yearMonths));
            Assert.Equal(new[] { "2018", "2017" }, yearMonths.Keys);
            Assert.Equal(new List<string> { "3" }, yearMonths["2018"]);
            Assert.Equal(new List<string> { "12" }, yearMonths["2017"]);
            Assert.NotEqual(0, TVApiService.Create().GetYearMonthDict(10004, 3, out yearMonths));
        }
    }
}
