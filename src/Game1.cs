using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace LOTR_The_battles
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        Matrix projectionMatrix;
        Matrix viewMatrix;

        Model terrain;
        HeightMapInfo info;

        private Soldier player = new Soldier();
        private Soldier[] rohankrieger = new Soldier[Constants.NumSolG];
        private Soldier[] urukhai = new Soldier[Constants.NumSolB];
        private Monster[] trol = new Monster[Constants.NumTroll];
        static Mission level = new Mission();
        public static Mission Mission
        {
            get { return level; }
        }

        Vector3 cameraPosition = new Vector3(0, 1000, -5000);

        Ground ground = new Ground();
        
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }


        protected override void Initialize()
        {
            // The camera never moves. View and projection are computed once here and copied into
            // the effects at load, so moving the camera would mean setting them on the effects
            // again.
            projectionMatrix = Matrix.CreatePerspectiveFieldOfView(
                MathHelper.ToRadians(45.0f), graphics.GraphicsDevice.DisplayMode.AspectRatio,
                1, 1000000000);
            viewMatrix = Matrix.CreateLookAt(cameraPosition, Vector3.Zero, Vector3.Up);

            // This must run before Level(), which copies its positions. File.OpenRead throws if
            // level.xml is missing.
            level = Mission.Load("level.xml");

            Level();
            base.Initialize();
        }

        
        private void Level()
        {
            ground.Position = new Vector3(0, -200, 0);

            player.Position = Mission.startpos;
            player.Health = 1000;
            player.Attack = false;
            player.Defense = false;
            player.Schubst = false;
            player.Sturm = false;
            player.Dead = false;
            player.Speed = 10f;

            // The fixed indices 0 to 2 need NumSolG to be at least 3. The same holds for the uruk
            // and troll arrays below.
            rohankrieger[0].Position = Mission.rpos;
            rohankrieger[1].Position = Mission.ropos;
            rohankrieger[2].Position = Mission.rohpos;

            for (int i = 0; i < Constants.NumSolG; i++)
            {
                rohankrieger[i].Health = 1000;
                rohankrieger[i].WT = 0;
                rohankrieger[i].Attack = false;
                rohankrieger[i].Dead = false;
                rohankrieger[i].Defense = false;
                rohankrieger[i].Schubst = false;
                rohankrieger[i].Sturm = false;
                rohankrieger[i].Move = true;
                rohankrieger[i].Speed = 10f;
            }

            urukhai[0].Position = Mission.upos;
            urukhai[1].Position = Mission.urpos;
            urukhai[2].Position = Mission.urupos;


            for (int i = 0; i < Constants.NumSolB; i++)
            {
                urukhai[i].Health = 1000;
                urukhai[i].WT = 0;
                urukhai[i].Attack = false;
                urukhai[i].Dead = false;
                urukhai[i].Defense = false;
                urukhai[i].Schubst = false;
                urukhai[i].Sturm = false;
                urukhai[i].Move = true;
                urukhai[i].Speed = 10f;
            }

            trol[0].Position = Mission.tpos;
            trol[1].Position = Mission.tropos;
            trol[2].Position = Mission.trpos;

            for (int i = 0; i < Constants.NumTroll; i++)
            {
                trol[i].Attack = false;
                trol[i].Dead = false;
                trol[i].View = false;
                trol[i].Move = true;
                // Trolls start at health 1. They die only when health is exactly 0, which happens
                // through Kriechen.
                trol[i].Health = 1;
            }

        }


        
        /// <summary>
        /// Sets lighting and the fixed view and projection on every effect once. World is set per
        /// draw in Render, using the bone transforms returned here.
        /// </summary>
        private Matrix[] SetupEffectDefaults(Model myModel)
        {
            Matrix[] absoluteTransforms = new Matrix[myModel.Bones.Count];
            myModel.CopyAbsoluteBoneTransformsTo(absoluteTransforms);

            foreach (ModelMesh mesh in myModel.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {

                    effect.EnableDefaultLighting();

                    effect.Projection = projectionMatrix;
                    effect.View = viewMatrix;

                }
            }


            return absoluteTransforms;
        }

        private Matrix[] Test(Model myModel)
        {
            Matrix[] absoluteTransforms = new Matrix[myModel.Bones.Count];
            myModel.CopyAbsoluteBoneTransformsTo(absoluteTransforms);

            foreach (ModelMesh mesh in myModel.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    
                }
            }
            return absoluteTransforms;
        }

        /// <summary>
        /// Same as SetupEffectDefaults, plus a blue specular highlight that marks the enemy models.
        /// </summary>
        private Matrix[] Bluelight(Model myModel)
        {
            Matrix[] absoluteTransforms = new Matrix[myModel.Bones.Count];
            myModel.CopyAbsoluteBoneTransformsTo(absoluteTransforms);

            foreach (ModelMesh mesh in myModel.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {

                    effect.EnableDefaultLighting();
                    effect.Projection = projectionMatrix;
                    effect.View = viewMatrix;
                    effect.SpecularColor = new Vector3(0, 0, 1);
                    effect.SpecularPower = 10;

                }
            }
            return absoluteTransforms;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

          
             player.Model = Content.Load<Model>(@"Models\soldierg");
             ground.Model = Content.Load<Model>(@"Models\ground");
            
            ground.Transforms = SetupEffectDefaults(ground.Model);

            for (int i = 0; i < Constants.NumSolG; i++)
            {
                rohankrieger[i].Model = Content.Load<Model>(@"Models\soldierg");
                // ContentManager returns the same Model for the same asset name, so the player and
                // all these soldiers share one model and its effects.
                rohankrieger[i].Transforms = SetupEffectDefaults(rohankrieger[i].Model);
            }

             player.Transforms = SetupEffectDefaults(player.Model);

            for (int i = 0; i < Constants.NumSolB; i++)
            {
                urukhai[i].Model = Content.Load<Model>(@"Models\soldierb");
                urukhai[i].Transforms = Bluelight(urukhai[i].Model);
            }

            for (int i = 0; i < Constants.NumTroll; ++i)
            {
                trol[i].Model = Content.Load<Model>(@"Models\soldierb");
                trol[i].Transforms = Bluelight(trol[i].Model);
            }
            terrain = Content.Load<Model>(@"Maps\BlackGate");
            // as yields null if the model's Tag holds no HeightMapInfo.
            info = terrain.Tag as HeightMapInfo;
        }

        protected override void UnloadContent()
        {
            
        }


        protected override void Update(GameTime gameTime)
        {
            GamePadState gamePadState = GamePad.GetState(PlayerIndex.One);
            if (gamePadState.Buttons.Back == ButtonState.Pressed) Exit();

            // The camera looks from -Z toward the origin, so +X appears on the left of the screen:
            // A moves left and W moves away from the camera.
            if (Keyboard.GetState().IsKeyDown(Keys.A)) player.Position.X += player.Speed;
            if (Keyboard.GetState().IsKeyDown(Keys.D)) player.Position.X -= player.Speed;
            if (Keyboard.GetState().IsKeyDown(Keys.W)) player.Position.Z += player.Speed;
            if (Keyboard.GetState().IsKeyDown(Keys.S)) player.Position.Z -= player.Speed;

            if (Keyboard.GetState().IsKeyDown(Keys.Space)) player.Attack = true;
            if (Keyboard.GetState().IsKeyUp(Keys.Space)) player.Attack = false;

            if (Keyboard.GetState().IsKeyDown(Keys.LeftShift)) player.Sturm = true;
            if (Keyboard.GetState().IsKeyUp(Keys.LeftShift)) player.Sturm = false;
            // Speed is recomputed from Shift every frame, so the value set in Level() is
            // overwritten here. Charging doubles it to 20.
            if (player.Sturm == true) player.Speed = 20f;
            if (player.Sturm == false) player.Speed = 10f;

            if (Keyboard.GetState().IsKeyDown(Keys.LeftControl)) player.Defense = true;
            if (Keyboard.GetState().IsKeyUp(Keys.LeftControl)) player.Defense = false;

            // Each sphere is mesh 0's radius times a factor from Constants. View spheres use the
            // larger factors, so units react before they touch.
            BoundingSphere playerBS = new BoundingSphere(player.Position, player.Model.Meshes[0].BoundingSphere.Radius * Constants.playerBSS);

            for (int i = 0; i < Constants.NumSolB; ++i)
            {
                BoundingSphere urukBS = new BoundingSphere(urukhai[i].Position, urukhai[i].Model.Meshes[0].BoundingSphere.Radius * Constants.urukBSS);

                BoundingSphere ViewBS = new BoundingSphere(urukhai[i].Position, urukhai[i].Model.Meshes[0].BoundingSphere.Radius * Constants.ViewBSS);



                // Damage is applied every frame while Space is held. At XNA's default 60 updates
                // per second, 50 per frame takes an uruk from 1000 health to 0 in 20 frames, about
                // a third of a second.
                if (player.Attack == true && urukBS.Intersects(playerBS) && player.Dead == false)
                {
                    urukhai[i].Health -= 50;

                }
                if (urukhai[i].Health <= 0) urukhai[i].Dead = true;

                if (player.Sturm == true && urukBS.Intersects(playerBS) && player.Dead == false)
                {
                    urukhai[i].Schubst = true;
                }
                // The push is applied once and then cleared in the same frame.
                if (urukhai[i].Schubst == true)
                {
                    urukhai[i].Position.X += 50;
                    urukhai[i].Schubst = false;
                }


                // A uruk that sees the player jumps straight onto the player's position rather
                // than walking there.
                if (ViewBS.Intersects(playerBS) && player.Dead == false && urukhai[i].Dead == false && urukhai[i].WT == 0)
                {
                    urukhai[i].Attack = true;
                    urukhai[i].Position = player.Position;

                }

                // Defense blocks the whole hit. Otherwise the player loses 50 health and is pushed
                // back 50 on Z.
                if (playerBS.Intersects(urukBS) && urukhai[i].Attack == true && player.Defense == false && urukhai[i].Dead == false)
                {
                    player.Health -= 50;
                    player.Position.Z -= 50;
                    urukhai[i].Position.Z += 10;
                    urukhai[i].WT = 2;
                }
                // After a hit the uruk waits two seconds before it jumps onto the player or hits a
                // soldier again.
                urukhai[i].WT = Math.Max(0f, urukhai[i].WT - (float)gameTime.ElapsedGameTime.TotalSeconds);
                if (player.Health <= 0) player.Dead = true;

                // This loop and the troll loop are nested in the uruk loop, so they run NumSolB
                // times per frame. With three uruks, a troll hit costs the player 3 x 1000 health
                // in one frame.
                for (int j = 0; j < rohankrieger.Length; j++)
                {
                    BoundingSphere rohanBS = new BoundingSphere(rohankrieger[j].Position, rohankrieger[j].Model.Meshes[0].BoundingSphere.Radius * Constants.rohBSS);

                    if (rohanBS.Intersects(ViewBS) && urukhai[i].Dead == false && rohankrieger[j].Dead == false)
                    {
                        urukhai[i].Position = rohankrieger[j].Position;
                        urukhai[i].Attack = true;
                    }
                    if (rohanBS.Intersects(urukBS) && urukhai[i].Attack == true && urukhai[i].Dead == false && urukhai[i].WT == 0 && rohankrieger[j].Dead == false)
                    {
                        rohankrieger[j].Health -= 50;
                        rohankrieger[j].Position.Z -= 50;
                        urukhai[i].Position.Z += 10;
                        urukhai[i].Health -= 50;
                    }

                    if (rohankrieger[j].Health == 0) rohankrieger[j].Dead = true;

                }

                for (int j = 0; j < trol.Length; j++)
                {
                    BoundingSphere trollBS = new BoundingSphere(trol[j].Position, trol[j].Model.Meshes[0].BoundingSphere.Radius * Constants.troBSS);
                    BoundingSphere seeBS = new BoundingSphere(trol[j].Position, trol[j].Model.Meshes[0].BoundingSphere.Radius * Constants.SeeBSS);

                    if (trollBS.Intersects(playerBS) && player.Dead == false && trol[j].Attack == true && trol[j].Dead == false)
                    {
                        // A single troll hit of 1000 equals the player's full starting health.
                        player.Health -= 1000;
                        player.Position.Z -= 100;
                    }

                    if (seeBS.Intersects(playerBS) && player.Dead == false && trol[j].Dead == false)
                    {
                        trol[j].Attack = true;
                    }

                    // Pressing E within a troll's sight sphere sets Kriechen, which forces that
                    // troll's health to 0 and kills it.
                    if (Keyboard.GetState().IsKeyDown(Keys.E) && playerBS.Intersects(seeBS) && player.Dead == false)
                    {
                        trol[j].Kriechen = true;
                    }
                    if (trol[j].Kriechen == true) trol[j].Health = 0;

                    if (trol[j].Health == 0) trol[j].Dead = true;
                }
            }
            
            // Uruks patrol along Z, moving 10 per frame, and turn at -5000 and 5000.
            for (int j = 0; j < urukhai.Length; j++)
            {
                if (urukhai[j].Move == true)
                {
                    urukhai[j].Position.Z -= 10;
                }
                if (urukhai[j].Position.Z <= -5000) urukhai[j].Move = false;
                if (urukhai[j].Position.Z >= 5000) urukhai[j].Move = true;

                if (urukhai[j].Move == false)
                {
                    urukhai[j].Position.Z += 10;
                }
            }

            for (int j = 0; j < Constants.NumTroll; j++)
            {
                if (trol[j].Move == true)
                {
                    trol[j].Position.Z -= 10;
                }
                if (trol[j].Position.Z <= -5000) trol[j].Move = false;

                if (trol[j].Move == false)
                {
                    trol[j].Position.Z += 10;
                }

                if (trol[j].Position.Z >= 5000) trol[j].Move = true;


            }

            base.Update(gameTime);
           
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);

            Matrix playerTranslation = Matrix.CreateTranslation(player.Position);

            // Dead units are skipped when drawing but still pass through Update.
            if (player.Dead == false)  Render(player.Model, playerTranslation, player.Transforms);

            for (int i = 0; i < Constants.NumSolG; i++)
            {
                Matrix rohanTranslation = Matrix.CreateTranslation(rohankrieger[i].Position);
                if (rohankrieger[i].Dead == false)
                {
                    Render(rohankrieger[i].Model, rohanTranslation, rohankrieger[i].Transforms);
                }
            }

            for (int i = 0; i < urukhai.Length; ++i)
            {
                Matrix urukTranslation = Matrix.CreateTranslation(urukhai[i].Position);
                if (urukhai[i].Dead == false) Render(urukhai[i].Model, urukTranslation, urukhai[i].Transforms);
            }

            for (int i = 0; i < Constants.NumTroll; ++i)
            {
                Matrix trolTranslation = Matrix.CreateTranslation(trol[i].Position);
                if (trol[i].Dead == false) Render(trol[i].Model, trolTranslation, trol[i].Transforms);
            }

            DrawModel(terrain);
           
            base.Draw(gameTime);
        }
        public void Render(Model model, Matrix modelTransform, Matrix[] absoluteBoneTransforms)
        {
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    // The bone transform is applied first, then the translation to the unit's
                    // position.
                    effect.World = absoluteBoneTransforms[mesh.ParentBone.Index] * modelTransform;
                }

                mesh.Draw();
            }
        }
    
    /// <summary>
    /// Unlike Render, this sets view, projection and lighting on every draw and applies no
    /// translation.
    /// </summary>
    private void DrawModel(Model model)
        {
            Matrix[] absoluteTransforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(absoluteTransforms);

            // Draw all the meshes in the model
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.World = absoluteTransforms[mesh.ParentBone.Index];
                    effect.View = viewMatrix;
                    effect.Projection = projectionMatrix;

                    effect.EnableDefaultLighting();
                    effect.PreferPerPixelLighting = true;

                    // FogStart and FogEnd take effect only while FogEnabled is true.
                    effect.FogEnabled = false;
                    effect.FogColor = Vector3.Zero;
                    effect.FogStart = 1000;
                    effect.FogEnd = 3200;
                }
                mesh.Draw();
            }
        }
        
    }   
}
