-- Stand-in sample data for the BIMProject database: contract C100, whose marks match the sample model's
-- W310x60 beams (B1, B2) and wall W1 (see stubs/Revit/Samples/SampleModel.xml), and the SQL-authentication
-- login bimproject/bimproject. Re-runnable: C100's rows are deleted, then inserted again.
USE BIMProject;

DELETE poi FROM PurchaseOrderItem poi JOIN PurchaseOrder o ON o.PurchaseOrderID = poi.PurchaseOrderID
    JOIN Contract c ON c.ContractID = o.ContractID WHERE c.Name = 'C100';
DELETE o FROM PurchaseOrder o JOIN Contract c ON c.ContractID = o.ContractID WHERE c.Name = 'C100';
DELETE i FROM ContractMarkPhaseLotItem i JOIN ContractMarkPhaseLot l ON l.ContractMarkPhaseLotID = i.ContractMarkPhaseLotID
    JOIN Lot lo ON lo.LotID = l.LotID JOIN Contract c ON c.ContractID = lo.ContractID WHERE c.Name = 'C100';
DELETE l FROM ContractMarkPhaseLot l JOIN Lot lo ON lo.LotID = l.LotID
    JOIN Contract c ON c.ContractID = lo.ContractID WHERE c.Name = 'C100';
DELETE lo FROM Lot lo JOIN Contract c ON c.ContractID = lo.ContractID WHERE c.Name = 'C100';
DELETE ph FROM ContractMarkPhase ph JOIN ContractMark m ON m.MarkID = ph.MarkID
    JOIN Contract c ON c.ContractID = m.ContractID WHERE c.Name = 'C100';
DELETE m FROM ContractMark m JOIN Contract c ON c.ContractID = m.ContractID
    WHERE c.Name = 'C100' AND m.ParentMarkID IS NOT NULL;
DELETE m FROM ContractMark m JOIN Contract c ON c.ContractID = m.ContractID WHERE c.Name = 'C100';
DELETE FROM Contract WHERE Name = 'C100';

INSERT INTO Contract (Name) VALUES ('C100');
SET @contract = LAST_INSERT_ID();

INSERT INTO Lot (ContractID, Name) VALUES (@contract, 'Lot 1');
SET @lot1 = LAST_INSERT_ID();
INSERT INTO Lot (ContractID, Name) VALUES (@contract, 'Lot 2');
SET @lot2 = LAST_INSERT_ID();

-- Marks: a frame assembly, the W310x60 beams (6096 mm, 0.071 m3), the wall W1 and a W410x85 beam that is
-- 6000 mm long (so beam B3, 4572 mm, matches nothing).
INSERT INTO ContractMark (ContractID, Name, Description, Quantity, QuantityAssembled, Status, Category, Family)
VALUES (@contract, 'FR1', 'Level 2 frame', 1, 0, 'In Production', 'Structural Framing', 'Frame Assembly');
SET @frame = LAST_INSERT_ID();

INSERT INTO ContractMark (ContractID, ContractListingID, ParentMarkID, Name, Description, Quantity, QuantityAssembled,
    Status, CreateProductionWorkOrder, Category, Family, Length, Volume)
VALUES (@contract, 1001, @frame, 'B1', 'Beam W310x60 x 6096', 2, 1, 'Partially Delivered', TRUE,
    'Structural Framing', 'W Shapes', 6096.000, 0.071);
SET @beam = LAST_INSERT_ID();

INSERT INTO ContractMark (ContractID, ContractListingID, Name, Description, Quantity, Status, OnHold, OnHoldNotes,
    Category, Family, Length, Width, Area, Volume)
VALUES (@contract, 1002, 'W1', 'Precast wall 200 mm', 1, 'Ordered', TRUE, 'Awaiting formwork drawings',
    'Walls', 'Generic - 200mm', 9144.000, 228.600, 27.871, 6.371);
SET @wall = LAST_INSERT_ID();

INSERT INTO ContractMark (ContractID, ContractListingID, Name, Description, Quantity, Status, Category, Family, Length, Volume)
VALUES (@contract, 1003, 'B5', 'Beam W410x85 x 6000', 1, 'Not Ordered', 'Structural Framing', 'W Shapes', 6000.000, 0.085);
SET @other = LAST_INSERT_ID();

INSERT INTO ContractMarkPhase (MarkID, Phase, Description, Quantity) VALUES (@beam, 'Phase 1', 'Level 2 steel', 2);
SET @beamPhase = LAST_INSERT_ID();
INSERT INTO ContractMarkPhase (MarkID, Phase, Description, Quantity) VALUES (@wall, 'Phase 1', 'Level 1 walls', 1);
SET @wallPhase = LAST_INSERT_ID();
INSERT INTO ContractMarkPhase (MarkID, Phase, Description, Quantity) VALUES (@other, 'Phase 2', 'Roof steel', 1);

INSERT INTO ContractMarkPhaseLot (ContractMarkPhaseID, LotID, Description, Quantity, Status, ProductionStatus)
VALUES (@beamPhase, @lot1, 'Beams, first delivery', 2, 'Allocated', 'Fabricated');
SET @beamLot = LAST_INSERT_ID();
INSERT INTO ContractMarkPhaseLot (ContractMarkPhaseID, LotID, Description, Quantity, Status, ProductionStatus)
VALUES (@wallPhase, @lot2, 'Walls', 1, 'Not Allocated', 'Not Started');
SET @wallLot = LAST_INSERT_ID();

INSERT INTO ContractMarkPhaseLotItem (ContractMarkPhaseLotID, Name, Item, Quantity, QuantityAllocated, QuantityCut,
    Status, ProductionStatus, PaintFinish, CreateProductionWorkOrder, Backflush)
VALUES (@beamLot, 'B1-1', 'W310x60 x 6.1 m', 2, 2, 2, 'In Stock', 'Fabricated', 'Primer', TRUE, TRUE);
SET @beamItem = LAST_INSERT_ID();
INSERT INTO ContractMarkPhaseLotItem (ContractMarkPhaseLotID, Name, Item, Quantity, QuantityAllocated, Status,
    ProductionStatus, PaintFinish)
VALUES (@beamLot, 'B1-P1', 'End plate 10 mm', 4, 0, 'On Order', 'Not Started', 'Galvanised');
SET @plateItem = LAST_INSERT_ID();
INSERT INTO ContractMarkPhaseLotItem (ContractMarkPhaseLotID, Name, Item, Quantity, Status, OnHold, OnHoldNotes,
    IgnoreForProcurement)
VALUES (@wallLot, 'W1-1', 'Precast panel 9144 x 3048', 1, 'On Order', TRUE, 'Awaiting formwork drawings', FALSE);
SET @wallItem = LAST_INSERT_ID();

-- Purchase orders; the wall's has no supplier and no delivery date yet.
INSERT INTO PurchaseOrder (ContractID, Name, Supplier) VALUES (@contract, 'PO-1001', 'Steel Supplies Ltd');
SET @po1 = LAST_INSERT_ID();
INSERT INTO PurchaseOrder (ContractID, Name, Supplier) VALUES (@contract, 'PO-1002', 'Plate & Bolt Co');
SET @po2 = LAST_INSERT_ID();
INSERT INTO PurchaseOrder (ContractID, Name, Supplier) VALUES (@contract, 'PO-1003', NULL);
SET @po3 = LAST_INSERT_ID();

INSERT INTO PurchaseOrderItem (PurchaseOrderID, ContractMarkPhaseLotItemID, OrderQuantity, ReceivedQuantity, DeliveryDate)
VALUES (@po1, @beamItem, 2, 2, '2024-03-01'),
       (@po2, @plateItem, 4, 0, '2024-03-15'),
       (@po3, @wallItem, 1, 0, NULL);

-- SQL-authentication login for the sample (Server=localhost;Database=BIMProject;User ID=bimproject;Password=bimproject).
CREATE USER IF NOT EXISTS 'bimproject'@'localhost' IDENTIFIED BY 'bimproject';
ALTER USER 'bimproject'@'localhost' IDENTIFIED BY 'bimproject';
GRANT SELECT, EXECUTE ON BIMProject.* TO 'bimproject'@'localhost';
