-- Stand-in for the BIMProject SQL Server database (MariaDB): the tables the add-in's two stored
-- procedures read, and the procedures p_revit_getMark and p_revit_getMarkBatch. Re-runnable.
CREATE DATABASE IF NOT EXISTS BIMProject CHARACTER SET utf8mb4;
USE BIMProject;

CREATE TABLE IF NOT EXISTS Contract (
    ContractID INT AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(50) NOT NULL UNIQUE
);

-- A mark is matched to Revit elements by category, family and nine measurements (mm, m2, m3; 0 when absent).
CREATE TABLE IF NOT EXISTS ContractMark (
    MarkID INT AUTO_INCREMENT PRIMARY KEY,
    ContractID INT NOT NULL,
    ContractListingID INT NULL,
    ParentMarkID INT NULL,
    Name VARCHAR(100) NOT NULL,
    Description VARCHAR(255) NULL,
    Quantity INT NOT NULL DEFAULT 0,
    QuantityAssembled INT NOT NULL DEFAULT 0,
    Status VARCHAR(50) NULL,
    OnHold BOOLEAN NOT NULL DEFAULT FALSE,
    OnHoldNotes VARCHAR(255) NULL,
    CreateProductionWorkOrder BOOLEAN NOT NULL DEFAULT FALSE,
    Category VARCHAR(255) NOT NULL,
    Family VARCHAR(255) NOT NULL,
    Length DECIMAL(18,3) NOT NULL DEFAULT 0,
    Width DECIMAL(18,3) NOT NULL DEFAULT 0,
    Height DECIMAL(18,3) NOT NULL DEFAULT 0,
    Area DECIMAL(18,3) NOT NULL DEFAULT 0,
    Volume DECIMAL(18,3) NOT NULL DEFAULT 0,
    Perimeter DECIMAL(18,3) NOT NULL DEFAULT 0,
    Size DECIMAL(18,3) NOT NULL DEFAULT 0,
    OverallHeight DECIMAL(18,3) NOT NULL DEFAULT 0,
    OverallWidth DECIMAL(18,3) NOT NULL DEFAULT 0,
    KEY IX_ContractMark_Match (ContractID, Category, Family),
    FOREIGN KEY (ContractID) REFERENCES Contract (ContractID),
    FOREIGN KEY (ParentMarkID) REFERENCES ContractMark (MarkID)
);

CREATE TABLE IF NOT EXISTS ContractMarkPhase (
    ContractMarkPhaseID INT AUTO_INCREMENT PRIMARY KEY,
    MarkID INT NOT NULL,
    Phase VARCHAR(50) NOT NULL,
    Description VARCHAR(255) NULL,
    Quantity INT NOT NULL DEFAULT 0,
    FOREIGN KEY (MarkID) REFERENCES ContractMark (MarkID)
);

CREATE TABLE IF NOT EXISTS Lot (
    LotID INT AUTO_INCREMENT PRIMARY KEY,
    ContractID INT NOT NULL,
    Name VARCHAR(50) NOT NULL,
    FOREIGN KEY (ContractID) REFERENCES Contract (ContractID)
);

CREATE TABLE IF NOT EXISTS ContractMarkPhaseLot (
    ContractMarkPhaseLotID INT AUTO_INCREMENT PRIMARY KEY,
    ContractMarkPhaseID INT NOT NULL,
    LotID INT NOT NULL,
    Description VARCHAR(255) NULL,
    Quantity INT NOT NULL DEFAULT 0,
    Status VARCHAR(50) NULL,
    ProductionStatus VARCHAR(50) NULL,
    FOREIGN KEY (ContractMarkPhaseID) REFERENCES ContractMarkPhase (ContractMarkPhaseID),
    FOREIGN KEY (LotID) REFERENCES Lot (LotID)
);

CREATE TABLE IF NOT EXISTS ContractMarkPhaseLotItem (
    ContractMarkPhaseLotItemID INT AUTO_INCREMENT PRIMARY KEY,
    ContractMarkPhaseLotID INT NOT NULL,
    Name VARCHAR(100) NOT NULL,
    Item VARCHAR(100) NULL,
    Quantity INT NOT NULL DEFAULT 0,
    QuantityAllocated INT NOT NULL DEFAULT 0,
    QuantityCut INT NOT NULL DEFAULT 0,
    Status VARCHAR(50) NULL,
    OnHold BOOLEAN NOT NULL DEFAULT FALSE,
    OnHoldNotes VARCHAR(255) NULL,
    ProductionStatus VARCHAR(50) NULL,
    PaintFinish VARCHAR(50) NULL,
    IgnoreForProcurement BOOLEAN NOT NULL DEFAULT FALSE,
    CreateProductionWorkOrder BOOLEAN NOT NULL DEFAULT FALSE,
    Backflush BOOLEAN NOT NULL DEFAULT FALSE,
    FOREIGN KEY (ContractMarkPhaseLotID) REFERENCES ContractMarkPhaseLot (ContractMarkPhaseLotID)
);

CREATE TABLE IF NOT EXISTS PurchaseOrder (
    PurchaseOrderID INT AUTO_INCREMENT PRIMARY KEY,
    ContractID INT NOT NULL,
    Name VARCHAR(50) NOT NULL,
    Supplier VARCHAR(100) NULL,
    FOREIGN KEY (ContractID) REFERENCES Contract (ContractID)
);

CREATE TABLE IF NOT EXISTS PurchaseOrderItem (
    PurchaseOrderItemID INT AUTO_INCREMENT PRIMARY KEY,
    PurchaseOrderID INT NOT NULL,
    ContractMarkPhaseLotItemID INT NOT NULL,
    OrderQuantity INT NOT NULL DEFAULT 0,
    ReceivedQuantity INT NOT NULL DEFAULT 0,
    DeliveryDate DATE NULL,
    FOREIGN KEY (PurchaseOrderID) REFERENCES PurchaseOrder (PurchaseOrderID),
    FOREIGN KEY (ContractMarkPhaseLotItemID) REFERENCES ContractMarkPhaseLotItem (ContractMarkPhaseLotItemID)
);

DELIMITER //

-- A measurement as the add-in sends it (a .NET double, as text or number; ',' accepted as the decimal
-- separator; empty means 0), rounded to 3 decimals.
DROP FUNCTION IF EXISTS f_revit_number //
CREATE FUNCTION f_revit_number(Value VARCHAR(255)) RETURNS DECIMAL(18,3) DETERMINISTIC
    RETURN CAST(CAST(REPLACE(TRIM(IFNULL(NULLIF(TRIM(Value), ''), '0')), ',', '.') AS DOUBLE) AS DECIMAL(18,3)) //

-- An attribute of a <RevitMark .../> node, with the XML escapes undone (ExtractValue leaves them).
DROP FUNCTION IF EXISTS f_revit_attribute //
CREATE FUNCTION f_revit_attribute(Node TEXT, Name VARCHAR(30)) RETURNS TEXT DETERMINISTIC
    RETURN REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(ExtractValue(Node, CONCAT('/RevitMark/@', Name)),
        '&lt;', '<'), '&gt;', '>'), '&quot;', '"'), '&apos;', ''''), '&amp;', '&') //

-- The contract's marks that match one element, then their phases, lots, lot items and purchase-order items.
DROP PROCEDURE IF EXISTS p_revit_getMark //
CREATE PROCEDURE p_revit_getMark(IN ContractName VARCHAR(50), IN Category VARCHAR(255), IN Family VARCHAR(255),
    IN Length VARCHAR(255), IN Width VARCHAR(255), IN Height VARCHAR(255), IN Area VARCHAR(255),
    IN Volume VARCHAR(255), IN Perimeter VARCHAR(255), IN Size VARCHAR(255), IN OverallHeight VARCHAR(255),
    IN OverallWidth VARCHAR(255))
BEGIN
    DROP TEMPORARY TABLE IF EXISTS tmp_revit_mark;
    CREATE TEMPORARY TABLE tmp_revit_mark (MarkID INT PRIMARY KEY);
    INSERT INTO tmp_revit_mark
    SELECT m.MarkID
    FROM ContractMark m JOIN Contract c ON c.ContractID = m.ContractID
    WHERE c.Name = ContractName AND m.Category = Category AND m.Family = Family
        AND m.Length = f_revit_number(Length) AND m.Width = f_revit_number(Width)
        AND m.Height = f_revit_number(Height) AND m.Area = f_revit_number(Area)
        AND m.Volume = f_revit_number(Volume) AND m.Perimeter = f_revit_number(Perimeter)
        AND m.Size = f_revit_number(Size) AND m.OverallHeight = f_revit_number(OverallHeight)
        AND m.OverallWidth = f_revit_number(OverallWidth);

    SELECT m.MarkID, m.Name, m.Quantity, m.QuantityAssembled, p.QuantityAssembled AS QuantityOfParentAssembled,
        m.Status, m.ContractListingID, m.Description, m.ParentMarkID, m.OnHold, m.OnHoldNotes,
        m.CreateProductionWorkOrder
    FROM tmp_revit_mark t JOIN ContractMark m ON m.MarkID = t.MarkID
        LEFT JOIN ContractMark p ON p.MarkID = m.ParentMarkID
    ORDER BY m.Name, m.MarkID;

    SELECT ph.ContractMarkPhaseID, ph.MarkID, ph.Phase, ph.Quantity, ph.Description
    FROM tmp_revit_mark t JOIN ContractMarkPhase ph ON ph.MarkID = t.MarkID
    ORDER BY ph.ContractMarkPhaseID;

    SELECT l.ContractMarkPhaseID, l.ContractMarkPhaseLotID, l.LotID, lo.Name AS Lot, l.Quantity, l.Status,
        l.Description, l.ProductionStatus
    FROM tmp_revit_mark t JOIN ContractMarkPhase ph ON ph.MarkID = t.MarkID
        JOIN ContractMarkPhaseLot l ON l.ContractMarkPhaseID = ph.ContractMarkPhaseID
        JOIN Lot lo ON lo.LotID = l.LotID
    ORDER BY l.ContractMarkPhaseLotID;

    -- QuantityOrdered: the item's purchase-order quantities; QuantityOutstanding: what is not yet allocated.
    SELECT i.ContractMarkPhaseLotID, i.ContractMarkPhaseLotItemID, i.Name,
        (SELECT IFNULL(SUM(po.OrderQuantity), 0) FROM PurchaseOrderItem po
            WHERE po.ContractMarkPhaseLotItemID = i.ContractMarkPhaseLotItemID) AS QuantityOrdered,
        i.QuantityAllocated, GREATEST(i.Quantity - i.QuantityAllocated, 0) AS QuantityOutstanding, i.QuantityCut,
        i.Status, i.Item, i.Quantity, i.OnHold, i.OnHoldNotes, i.ProductionStatus, i.PaintFinish,
        i.IgnoreForProcurement, i.CreateProductionWorkOrder, i.Backflush
    FROM tmp_revit_mark t JOIN ContractMarkPhase ph ON ph.MarkID = t.MarkID
        JOIN ContractMarkPhaseLot l ON l.ContractMarkPhaseID = ph.ContractMarkPhaseID
        JOIN ContractMarkPhaseLotItem i ON i.ContractMarkPhaseLotID = l.ContractMarkPhaseLotID
    ORDER BY i.ContractMarkPhaseLotItemID;

    SELECT po.PurchaseOrderItemID, po.PurchaseOrderID, o.Name, po.OrderQuantity, po.ReceivedQuantity, o.Supplier,
        po.DeliveryDate, po.ContractMarkPhaseLotItemID
    FROM tmp_revit_mark t JOIN ContractMarkPhase ph ON ph.MarkID = t.MarkID
        JOIN ContractMarkPhaseLot l ON l.ContractMarkPhaseID = ph.ContractMarkPhaseID
        JOIN ContractMarkPhaseLotItem i ON i.ContractMarkPhaseLotID = l.ContractMarkPhaseLotID
        JOIN PurchaseOrderItem po ON po.ContractMarkPhaseLotItemID = i.ContractMarkPhaseLotItemID
        JOIN PurchaseOrder o ON o.PurchaseOrderID = po.PurchaseOrderID
    ORDER BY po.PurchaseOrderItemID;

    DROP TEMPORARY TABLE tmp_revit_mark;
END //

-- One row per <RevitMark> element of the XML that matches a mark of the contract (the lowest MarkID when
-- several match), in XML order: UniqueID; TrackingStatus = the mark's Status; then over all the mark's lots,
-- lot items and purchase-order items: ProductionStatus = the distinct lot production statuses, PurchaseOrder
-- and Supplier = the distinct purchase-order names and suppliers (', '-separated), OrderQuantity and
-- ReceivedQuantity = the sums over the purchase-order items, DeliveryDate = the latest delivery date
-- (yyyy-mm-dd). A value with nothing behind it is ''.
DROP PROCEDURE IF EXISTS p_revit_getMarkBatch //
CREATE PROCEDURE p_revit_getMarkBatch(IN ContractName VARCHAR(50), IN XML LONGTEXT)
BEGIN
    DECLARE vContractID INT;
    DECLARE vSeq INT DEFAULT 0;
    DECLARE vStart INT;
    DECLARE vEnd INT;
    DECLARE vNode TEXT;

    SELECT ContractID INTO vContractID FROM Contract WHERE Name = ContractName;

    DROP TEMPORARY TABLE IF EXISTS tmp_revit_element;
    CREATE TEMPORARY TABLE tmp_revit_element (
        Seq INT PRIMARY KEY, UniqueID VARCHAR(255), Category VARCHAR(255), Family VARCHAR(255),
        Length DECIMAL(18,3), Width DECIMAL(18,3), Height DECIMAL(18,3), Area DECIMAL(18,3), Volume DECIMAL(18,3),
        Perimeter DECIMAL(18,3), Size DECIMAL(18,3), OverallHeight DECIMAL(18,3), OverallWidth DECIMAL(18,3),
        MarkID INT NULL);

    -- Each <RevitMark .../> node is cut out of the text, so ExtractValue reads one small node per
    -- attribute rather than the whole document.
    SET vStart = LOCATE('<RevitMark ', XML);
    WHILE vStart > 0 DO
        SET vEnd = LOCATE('>', XML, vStart);
        IF vEnd = 0 THEN
            SET vEnd = CHAR_LENGTH(XML);
        END IF;
        SET vNode = SUBSTRING(XML, vStart, vEnd - vStart + 1);
        IF RIGHT(vNode, 2) <> '/>' THEN
            SET vNode = CONCAT(LEFT(vNode, CHAR_LENGTH(vNode) - 1), '/>');
        END IF;
        SET vSeq = vSeq + 1;
        INSERT INTO tmp_revit_element VALUES (vSeq,
            f_revit_attribute(vNode, 'UniqueID'), f_revit_attribute(vNode, 'category'),
            f_revit_attribute(vNode, 'family'),
            f_revit_number(f_revit_attribute(vNode, 'length')),
            f_revit_number(f_revit_attribute(vNode, 'width')),
            f_revit_number(f_revit_attribute(vNode, 'height')),
            f_revit_number(f_revit_attribute(vNode, 'area')),
            f_revit_number(f_revit_attribute(vNode, 'volume')),
            f_revit_number(f_revit_attribute(vNode, 'perimeter')),
            f_revit_number(f_revit_attribute(vNode, 'size')),
            f_revit_number(f_revit_attribute(vNode, 'overallheight')),
            f_revit_number(f_revit_attribute(vNode, 'overallwidth')),
            NULL);
        SET vStart = LOCATE('<RevitMark ', XML, vEnd);
    END WHILE;

    UPDATE tmp_revit_element e SET e.MarkID = (
        SELECT MIN(m.MarkID) FROM ContractMark m
        WHERE m.ContractID = vContractID AND m.Category = e.Category AND m.Family = e.Family
            AND m.Length = e.Length AND m.Width = e.Width AND m.Height = e.Height AND m.Area = e.Area
            AND m.Volume = e.Volume AND m.Perimeter = e.Perimeter AND m.Size = e.Size
            AND m.OverallHeight = e.OverallHeight AND m.OverallWidth = e.OverallWidth);

    SELECT e.UniqueID,
        IFNULL(m.Status, '') AS TrackingStatus,
        IFNULL(GROUP_CONCAT(DISTINCT NULLIF(l.ProductionStatus, '') ORDER BY l.ContractMarkPhaseLotID SEPARATOR ', '), '')
            AS ProductionStatus,
        IFNULL(GROUP_CONCAT(DISTINCT o.Name ORDER BY o.PurchaseOrderID SEPARATOR ', '), '') AS PurchaseOrder,
        IFNULL(GROUP_CONCAT(DISTINCT NULLIF(o.Supplier, '') ORDER BY o.PurchaseOrderID SEPARATOR ', '), '') AS Supplier,
        IFNULL(CAST(SUM(po.OrderQuantity) AS CHAR), '') AS OrderQuantity,
        IFNULL(CAST(SUM(po.ReceivedQuantity) AS CHAR), '') AS ReceivedQuantity,
        IFNULL(DATE_FORMAT(MAX(po.DeliveryDate), '%Y-%m-%d'), '') AS DeliveryDate
    FROM tmp_revit_element e JOIN ContractMark m ON m.MarkID = e.MarkID
        LEFT JOIN ContractMarkPhase ph ON ph.MarkID = m.MarkID
        LEFT JOIN ContractMarkPhaseLot l ON l.ContractMarkPhaseID = ph.ContractMarkPhaseID
        LEFT JOIN ContractMarkPhaseLotItem i ON i.ContractMarkPhaseLotID = l.ContractMarkPhaseLotID
        LEFT JOIN PurchaseOrderItem po ON po.ContractMarkPhaseLotItemID = i.ContractMarkPhaseLotItemID
        LEFT JOIN PurchaseOrder o ON o.PurchaseOrderID = po.PurchaseOrderID
    GROUP BY e.Seq, e.UniqueID, m.Status
    ORDER BY e.Seq;

    DROP TEMPORARY TABLE tmp_revit_element;
END //

DELIMITER ;
