int WaterdeepLibStandIn;
