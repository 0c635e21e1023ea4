Shader "Pure/Hud/Image" { }
