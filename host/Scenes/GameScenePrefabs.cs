// GameScene's prefabs: the tile (TileInit over its `<PlatformTile>`), the block a tile turns into, the player,
// the trail segment and the time button's number. Each is built whole, then made a prefab.
using UnityEngine;
using static Host.Make;

namespace Host
{
    static partial class GameScene
    {
        static MeshRenderer Flat(string name, GameObject parent, float y, float scale)
        {
            var r = Quad(name, parent, 0, y);
            r.transform.localRotation = Quaternion.Euler(90, 0, 0);
            r.transform.localScale = new Vector3(scale, scale, scale);
            return r;
        }

        static GameObject Tile()
        {
            var tile = Obj("Tile");
            var platform = Flat("<PlatformTile>", tile, 0, 9);
            var timeText = Prefab(Text("TimeText", null).gameObject);
            tile.Add<TileInit>(t =>
            {
                t.TimeText = timeText;
                t.baseObj = platform.transform;
                t.baseMesh = platform.GetComponent<MeshFilter>();
                t.baseRender = platform;
            });
            return Prefab(tile);
        }

        // The block: the ghost of the block to come, the block that kills, its decor and the ghost of the player.
        static GameObject Block()
        {
            var block = Obj("Block");
            MeshRenderer Part(string name, float y)
            {
                var r = Flat(name, block, y, 0);
                r.gameObject.Inactive();
                return r;
            }
            var ghost = Part("<GhostBlock>", 0.5f);
            var kill = Part("<KillBlock>", 0.6f);
            var detail = Part("<Detail>", 0.7f);
            var playerGhost = Part("<PlayerGhost>", 2.43f);
            block.Add<BlockerProperties>(b =>
            {
                b.ghostBlockPos = ghost.transform; b.ghostBlockRenderer = ghost; b.ghostBlockFilter = ghost.GetComponent<MeshFilter>();
                b.killBlockPos = kill.transform; b.killBlockRenderer = kill; b.killBlockFilter = kill.GetComponent<MeshFilter>();
                b.detailPos = detail.transform; b.detailRenderer = detail; b.detailFilter = detail.GetComponent<MeshFilter>();
                b.playerGhost = playerGhost.transform; b.playerGhostRenderer = playerGhost;
            });
            return Prefab(block);
        }

        // The player: a base and two tops, each a 9-vertex mesh (centre, corners and edge middles), the FPS mod's
        // camera, the particles, and the two tap covers.
        static GameObject Player()
        {
            var player = Obj("Player");
            GameObject Body(string name, float y)
            {
                var g = Obj(name, player, 0, y);
                g.transform.localScale = new Vector3(9, 9, 9);
                g.Add<MeshFilter>(f => f.sharedMesh = new Mesh(
                    new Vector3(0, 0, 0), new Vector3(0.5f, 0, 0.5f), new Vector3(0.5f, 0, 0), new Vector3(0.5f, 0, -0.5f),
                    new Vector3(0, 0, 0.5f), new Vector3(-0.5f, 0, 0.5f), new Vector3(-0.5f, 0, 0), new Vector3(-0.5f, 0, -0.5f),
                    new Vector3(0, 0, -0.5f)) { name = "Player" });
                g.Add<MeshRenderer>(r => r.sharedMaterial = new Material(name));
                return g;
            }
            var coverA = Flat("<TapCoverA>", player, 2f, 9);
            var coverB = Flat("<TapCoverB>", player, 2.1f, 9);
            player.Add<PlayerInit>(p =>
            {
                p.playerBase = Body("<PlayerBase>", 1f);
                p.playerTop = Body("<PlayerTop>", 1.1f);
                p.playerTop2 = Body("<PlayerTop2>", 1.2f);
                p.fpsCams = Cam("<FPSCams>", player, false, tag: "Untagged").gameObject;
                p.fpsCams.transform.localPosition = new Vector3(0, 5, 0);
                p.particles = Obj("<Particles>", player, 0, 1).Add<ParticleSystem>();
                p.rewindParticles = Obj("<RewindParticles>", player, 0, 1).Add<ParticleSystem>(r => r.enableEmission = false);
            });
            player.Add<PlayerTapCover>(t =>
            {
                t.tapCoverA = coverA; t.tapCoverB = coverB;
                t.onCol = new Color(1, 1, 1, 0.2f); t.offCol = new Color(1, 1, 1, 0);
                t.fadeSpeed = 0.5f;
            });
            return Prefab(player);
        }

        // A trail segment: a strip from its tile's centre to the next tile's, which TrailInit grows along z.
        static GameObject Trail()
        {
            var trail = Obj("Trail");
            trail.transform.localScale = new Vector3(2, 1, 10);
            trail.Add<MeshFilter>(f => f.sharedMesh = new Mesh(
                new Vector3(-0.5f, 0, 0), new Vector3(0.5f, 0, 0), new Vector3(-0.5f, 0, 1), new Vector3(0.5f, 0, 1)) { name = "Trail" });
            trail.Add<MeshRenderer>(r => r.sharedMaterial = new Material("Trail"));
            trail.Add<TrailInit>();
            trail.Add<TrailMotor>();
            return Prefab(trail);
        }
    }
}
